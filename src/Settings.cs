/// <summary>
/// ゲームの設定値
/// </summary>
public static class Settings
{
    /// <summary>
    /// ヒント1、2、3の解放ポイント
    /// </summary>
    public static readonly int[] HintReleasePoints = { 10, 20, 30 };
}
