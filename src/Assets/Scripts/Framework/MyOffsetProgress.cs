using System.Collections.Generic;
using UnityEngine;

// A progress bar of goals: the goals sit evenly spaced along the bar, so a score fills the
// part of each goal it has passed, and the part of the next one it is on.
public class MyOffsetProgress : MonoBehaviour
{
    public void InitProgress(List<int> goal_list, long score)
    {
        float value = 0f;
        int goal_count = goal_list.Count;
        if (goal_count > 0)
        {
            value = 1f;
            int last_goal = 0;
            for (int i = 0; i < goal_count; i++)
            {
                if (score < goal_list[i])
                {
                    float part = (float)(score - last_goal) / (goal_list[i] - last_goal);
                    value = (i + Mathf.Max(part, 0f)) / goal_count;
                    break;
                }
                last_goal = goal_list[i];
            }
        }
        GetComponent<UISlider>().value = value;
    }
}
