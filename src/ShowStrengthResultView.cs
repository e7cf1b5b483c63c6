using UnityEngine;

//战力计算结果窗口视图
public class ShowStrengthResultView : WindowBaseView
{
}
