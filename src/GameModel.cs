/*
 * Keeps the player's progress in PlayerPrefs: points, tutorial seen, daily login bonus, cleared
 * stages and hints opened per stage. Puzzle rows come from a comma-separated text resource, loaded
 * once by SetupQA. SetupStage picks a list index, and the per-stage methods read it through
 * GetCurrentStage. Point is cached in memory and written back to PlayerPrefs on each change, so
 * the two stay equal. IsAllClear and the per-stage methods need SetupQA to have run first, because
 * QAList is null until then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameModel : MonoBehaviour
{
    /// <summary>
    /// 問題データファイル
    /// </summary>
    private const string FILE_NAME = "qa";

    /// <summary>
    /// プレイヤープレファレンスのキー
    /// TutorialをやったかPlayerPref
    /// </summary>
    private const string PP_SHOW_OP = "PP_SHOW_OP";

    /// <summary>
    /// プレイヤープレファレンスのキー
    /// ポイント
    /// </summary>
    private const string PP_POINT = "PP_POINT";

    /// <summary>
    /// プレイヤープレファレンスのキー
    /// ログインボーナス取得日
    /// </summary>
    private const string PP_LOGIN_BONUS = "PP_LOGIN_BONUS";

    /// <summary>
    /// プレイヤープレファレンスのキー
    /// クリアしたステージ数
    /// </summary>
    private const string PP_COMPLETE_COUNT = "PP_COMPLETE_COUNT";

    /// <summary>
    /// プレイヤープレファレンスのキー
    /// ステージクリアしたかどうかフォーマット
    /// </summary>
    private const string PP_COMPLETE_FORMAT = "PP_COMPLETE_{0}";

    /// <summary>
    /// プレイヤープレファレンスのキー
    /// ヒントの使った数フォーマット
    /// </summary>
    private const string PP_HINT_FORMAT = "PP_HINT_{0}";

    /// <summary>
    /// 現在のステージ番号
    /// </summary>
    private int stageIndex;

    /// <summary>
    /// 現在のポイント
    /// </summary>
    public int Point { get; private set; }

    /// <summary>
    /// 問題データ
    /// </summary>
    public List<DataQA> QAList { get; private set; }

    /// <summary>
    /// Runs before any Start, so Point is set before other components read it.
    /// </summary>
    private void Awake()
    {
        this.Point = PlayerPrefs.GetInt(PP_POINT, 0);
    }

    /// <summary>
    /// 問題データの読み込み
    /// </summary>
    public void SetupQA()
    {
        // A repeat call returns at once, so the file is parsed only on the first call.
        if(this.QAList != null)
        {
            return;
        }

        this.QAList = new List<DataQA>();
        var obj = Resources.Load(FILE_NAME) as TextAsset;
        var reader = new StringReader(obj.text);
        // Starts at -1 so that the first line read gets index 0, which is the header row that is
        // skipped.
        int lineIndex = -1;
        while(reader.Peek() > -1)
        {
            lineIndex++;
            var line = reader.ReadLine();
            var values = line.Split(',');
            if(lineIndex == 0)
            {
                continue;       // 1行目は無視
            }

            int index = 0;
            // Each data line needs at least six comma-separated fields, in the order number,
            // question, answers, hint 1 to 3. A line with fewer fields throws, and a comma inside
            // a text field splits that field.
            int no = int.Parse(values[index++].ToString()); // 番号
            var title = values[index++];                    // 問題
            var ans = values[index++];                      // 答え
            var hint1 = values[index++];                    // ヒント1
            var hint2 = values[index++];                    // ヒント2
            var hint3 = values[index++];                    // ヒント3
            this.QAList.Add(new DataQA(no, title, ans, hint1, hint2, hint3));
        }

        Resources.UnloadAsset(obj); // 念の為、メモリ上から削除
    }

    /// <summary>
    /// チュートリアル表示の保存
    /// </summary>
    public void ShowOP()
    {
        PlayerPrefs.SetInt(PP_SHOW_OP, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// チュートリアル表示するかどうか
    /// </summary>
    public bool IsShowOP()
    {
        // True until ShowOP has stored the key once; the stored value is not read.
        return !PlayerPrefs.HasKey(PP_SHOW_OP);
    }

    /// <summary>
    /// 全ステージをクリアしたかどうか
    /// </summary>
    public bool IsAllClear()
    {
        // Compares the list length with the saved count of cleared stages; for example, 30 rows
        // and 30 cleared gives true.
        return this.QAList.Count == PlayerPrefs.GetInt(PP_COMPLETE_COUNT, 0);
    }

    /// <summary>
    /// 今日のログインボーナスを付与したかどうか
    /// </summary>
    public bool HasLoginBonus()
    {
        // The date is today at UTC midnight, so its Ticks string is the same for the whole UTC
        // day.
        DateTime now = DateTime.UtcNow;
        DateTime date = new DateTime(now.Year, now.Month, now.Day);

        // If the saved date is today, the bonus has already been handled and nothing changes.
        if(PlayerPrefs.GetString(PP_LOGIN_BONUS, string.Empty) == date.Ticks.ToString())
        {
            return false;
        }

        // On the very first run the key is missing, so only the date is saved and no points are
        // given. On each later new day 100 points are added, e.g. 40 becomes 140.
        bool isHasLoginBonus = PlayerPrefs.HasKey(PP_LOGIN_BONUS);
        if(isHasLoginBonus)
        {
            int addPoint = this.Point + 100;
            PlayerPrefs.SetInt(PP_POINT, addPoint);
            this.Point = addPoint;
        }

        // The date is saved in either case, so a second call on the same day returns false.
        PlayerPrefs.SetString(PP_LOGIN_BONUS, date.Ticks.ToString());
        PlayerPrefs.Save();

        return isHasLoginBonus;
    }

    /// <summary>
    /// 現在のステージ番号設定
    /// </summary>
    public void SetupStage(int index)
    {
        this.stageIndex = index;
    }

    /// <summary>
    /// 現在のステージ
    /// </summary>
    public DataQA GetCurrentStage()
    {
        // stageIndex is a position in QAList, not the row's No value.
        return QAList[this.stageIndex];
    }

    /// <summary>
    /// 現在のステージの開放されているヒント
    /// </summary>
    public string[] GetCurrentHints()
    {
        var stage = this.GetCurrentStage();
        // The hint count is keyed by the row's No, so it stays with the puzzle even if the list
        // order changes.
        int hintCount = PlayerPrefs.GetInt(CreateHintKey(stage.No), 0);

        // The array holds one entry for each hint already opened; the switch fills only the first
        // three slots.
        var results = new string[hintCount];
        for(int index = 0; index < hintCount; index++)
        {
            switch(index)
            {
                case 0:
                    results[index] = stage.Hint1;
                    break;
                case 1:
                    results[index] = stage.Hint2;
                    break;
                case 2:
                    results[index] = stage.Hint3;
                    break;
            }
        }

        return results;
    }

    /// <summary>
    /// 現在のステージのヒントはまだ次に進めるかどうか
    /// </summary>
    public bool HasNextHint()
    {
        var stage = this.GetCurrentStage();
        int hintCount = PlayerPrefs.GetInt(CreateHintKey(stage.No), 0);
        // Each stage has three hints, so opening stops once three are open.
        return hintCount < 3;
    }

    /// <summary>
    /// 現在のステージのヒントを開放する
    /// </summary>
    public bool OpenHint()
    {
        var isSucceed = true;
        var stage = this.GetCurrentStage();
        var key = this.CreateHintKey(stage.No);
        var hintCount = PlayerPrefs.GetInt(key, 0);
        // The cost is chosen by how many hints are already open: with none open, the first entry
        // of Settings.HintReleasePoints is charged.
        var needPoint = Settings.HintReleasePoints[hintCount];

        // When there are not enough points, nothing is written and false is returned.
        if(needPoint > this.Point)
        {
            isSucceed = false;
        }
        else
        {
            // The hint count, the saved points and the cached Point all change together and are
            // then saved.
            PlayerPrefs.SetInt(key, hintCount + 1);
            var point = this.Point - needPoint;
            PlayerPrefs.SetInt(PP_POINT, point);
            this.Point = point;
            PlayerPrefs.Save();
        }

        return isSucceed;
    }

    private string CreateHintKey(int no)
    {
        return string.Format(PP_HINT_FORMAT, no);
    }

    /// <summary>
    /// ステージをクリアした
    /// </summary>
    public void CompleteStage()
    {
        // The 20 clear points are added on every call, even for a stage that is already cleared.
        // They are saved by the Save call inside CompleteStage(no).
        int point = this.Point + 20;// クリアポイント
        PlayerPrefs.SetInt(PP_POINT, point);
        this.Point = point;

        int no = this.GetCurrentStage().No;
        this.CompleteStage(no);
    }

    /// <summary>
    /// ステージをクリアした
    /// </summary>
    public void CompleteStage(int no)
    {
        var key = string.Format(PP_COMPLETE_FORMAT, no);
        // The count only rises the first time a stage is cleared, so clearing it again leaves
        // IsAllClear unchanged.
        if(!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, 1);
            int count = PlayerPrefs.GetInt(PP_COMPLETE_COUNT, 0) + 1;
            PlayerPrefs.SetInt(PP_COMPLETE_COUNT, count);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// ステージをクリアしてるかどうか
    /// </summary>
    public bool IsCompleteStage(int no = -1)
    {
        // The default of -1, or any negative number, means the current stage.
        if(no < 0)
        {
            no = this.GetCurrentStage().No;
        }

        var key = string.Format(PP_COMPLETE_FORMAT, no);
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    /// <summary>
    /// 現在のステージの答えが正解かどうか
    /// </summary>
    public bool IsCorrectAnswer(string code)
    {
        // The code must exactly match one of the answers, case included; for example "ABC" does
        // not match "abc".
        var answers = this.GetCurrentStage().Answers;
        foreach(var answer in answers)
        {
            if(answer == code)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Always returns true.
    /// </summary>
    public bool ShouldOpenLoginBonus()
    {
        return true;    // ログインボーナスがあるかどうか
    }
}
