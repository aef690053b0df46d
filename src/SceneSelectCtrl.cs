using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージ選択
/// </summary>
public class SceneSelectCtrl : SceneBaseCtrl
{
    [SerializeField] private Button[] stageButtons;
    [SerializeField] private Button backButton;

    private void Awake()
    {
        this.backButton.onClick.AddListener(this.OnBackClick);
        for(int index = 0; index < this.stageButtons.Length; index++)
        {
            var stageIndex = index;
            this.stageButtons[index].onClick.AddListener(() => {
                this.OnStageClick(stageIndex);
                });
        }
    }

    public override void OnActive()
    {
        base.OnActive();

        Game.Model.SetupQA();
        var qaList = Game.Model.QAList;
        // 問題の数だけボタンを表示して、残りは隠す
        for(int index = 0; index < this.stageButtons.Length; index++)
        {
            var button = this.stageButtons[index];
            var isShow = index < qaList.Count;
            button.gameObject.SetActive(isShow);
            if(isShow)
            {
                var no = qaList[index].No;
                var label = button.GetComponentInChildren<Text>();
                label.text = Game.Model.IsCompleteStage(no) ? string.Format("{0} クリア", no) : no.ToString();
            }
        }
    }

    private void OnStageClick(int index)
    {
        // Noではなくリストの位置
        Game.Model.SetupStage(index);
        Game.Next(Mode.Main);
    }

    private void OnBackClick()
    {
        Game.Next(Mode.Title);
    }
}
