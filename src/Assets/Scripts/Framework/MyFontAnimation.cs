/*
 * Steps a UILabel through a list of strings on a coroutine: Init stores the settings and must come
 * first, Play restarts the run, and each value gets an equal share of the duration, shown big for
 * the pop time and normal for the rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Counts a number label through its values: each value pops the label's font up to a bigger
// size and back, the whole run taking duration seconds; repeated loop_times times (-1: for
// ever) when loop, then the callback.
public class MyFontAnimation : MonoBehaviour
{
    private UILabel m_label;
    private int m_font_size;
    private int m_max_font_size;
    private float m_pop_time;
    private List<string> m_value_list = new List<string>();
    private float m_duration;
    private bool m_loop;
    private int m_loop_times;
    private Callback m_callback;

    public void Init(UILabel label, int font_size, int max_font_size, float pop_time, List<string> value_list, float duration, bool loop, int loop_times, Callback callback)
    {
        m_label = label;
        m_font_size = font_size;
        m_max_font_size = max_font_size;
        m_pop_time = pop_time;
        m_value_list = value_list ?? new List<string>();
        m_duration = duration;
        m_loop = loop;
        m_loop_times = loop_times;
        m_callback = callback;
    }

    public void Play()
    {
        // Stopping by name first keeps a second Play from running two loops on one label; the run
        // starts again at the first value.
        StopCoroutine("PlayValues");
        StartCoroutine("PlayValues");
    }

    private IEnumerator PlayValues()
    {
        // Ends without running the callback.
        if (m_label == null || m_value_list.Count == 0)
            yield break;
        // With duration 2 and 4 values, step is 0.5, so a pop_time of 0.2 shows each value big for
        // 0.2 s and normal for 0.3 s.
        float step = m_duration / m_value_list.Count;
        int played = 0;
        do
        {
            for (int i = 0; i < m_value_list.Count; i++)
            {
                m_label.text = m_value_list[i];
                m_label.fontSize = m_max_font_size;
                yield return new WaitForSeconds(Mathf.Min(m_pop_time, step));
                m_label.fontSize = m_font_size;
                if (step > m_pop_time)
                    yield return new WaitForSeconds(step - m_pop_time);
            }
            played++;
        } while (m_loop && (m_loop_times < 0 || played < m_loop_times));
        if (m_callback != null)
            m_callback();
    }
}
