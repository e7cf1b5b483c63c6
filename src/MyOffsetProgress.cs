using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A progress bar whose marks (stars) sit at uneven points: each mark's value is placed at an
/// equal share of the bar, and the fill between two marks grows linearly.
/// </summary>
public class MyOffsetProgress : MonoBehaviour
{
    public void InitProgress(List<int> mark_list, int cur_value)
    {
        UISlider slider = GetComponent<UISlider>();
        if (slider == null || mark_list == null || mark_list.Count == 0)
        {
            return;
        }
        float step = 1.0f / mark_list.Count;
        float value = 0;
        int last_mark = 0;
        for (int i = 0; i < mark_list.Count; i++)
        {
            int mark = mark_list[i];
            if (cur_value >= mark)
            {
                value = step * (i + 1);
                last_mark = mark;
                continue;
            }
            if (mark > last_mark)
            {
                value += step * (cur_value - last_mark) / (mark - last_mark);
            }
            break;
        }
        slider.value = Mathf.Clamp01(value);
    }
}
