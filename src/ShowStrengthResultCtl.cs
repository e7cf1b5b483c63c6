using UnityEngine;

//战力计算结果窗口控制器
public class ShowStrengthResultCtl : WindowBaseCtl
{
}
