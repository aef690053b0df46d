/*
 * Holds one puzzle row: its number, question text, accepted answers and three hints, all fixed
 * when it is built.
 */
using UnityEngine;

/// <summary>
/// 問題と解答データ
/// </summary>
public struct DataQA
{
    public DataQA(int no, string title, string answer, string hint1, string hint2, string hint3)
    {
        No = no;
        Title = title;
        // A colon-separated string becomes the list of accepted answers; for example "abc:ABC"
        // gives two entries, and a string with no colon gives one.
        Answers = answer.Split(':');
        Hint1 = hint1;
        Hint2 = hint2;
        Hint3 = hint3;
    }

    public int No { get; private set; }
    public string Title { get; private set; }
    public string[] Answers { get; private set; }
    public string Hint1 { get; private set; }
    public string Hint2 { get; private set; }
    public string Hint3 { get; private set; }
}
