using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Page dots of a ScrollPage: one Toggle child a page, the current page's dot on. The first child is the
// template for extra dots. When the player turns another dot on, the registered listeners hear it.
public class ScrollPageMark : MonoBehaviour
{
    readonly List<Toggle> marks = new List<Toggle>();
    UnityAction<bool> listeners;
    int current = -1;

    public void InitToggle(int count)
    {
        marks.Clear();
        marks.AddRange(GetComponentsInChildren<Toggle>(true));
        while (marks.Count < count && marks.Count > 0)
        {
            Toggle t = Instantiate(marks[0].gameObject, transform).GetComponent<Toggle>();
            marks.Add(t);
        }
        for (int i = 0; i < marks.Count; i++)
            marks[i].gameObject.SetActive(i < count);
        SetOn(current);
    }

    public void RegisterEvent(UnityAction<bool> call)
    {
        listeners -= call;
        listeners += call;
    }

    public void CancelEvent(UnityAction<bool> call)
    {
        listeners -= call;
    }

    public void OnScrollPageChanged(int count, int index)
    {
        SetOn(index);
    }

    public int GetOnToggleIndex()
    {
        for (int i = 0; i < marks.Count; i++)
            if (marks[i].isOn && marks[i].gameObject.activeSelf)
                return i;
        return -1;
    }

    void Update()
    {
        for (int i = 0; i < marks.Count; i++)
        {
            if (i != current && marks[i].isOn && marks[i].gameObject.activeSelf)
            {
                SetOn(i);
                if (listeners != null)
                    listeners(true);
                return;
            }
        }
    }

    void SetOn(int index)
    {
        current = index;
        for (int i = 0; i < marks.Count; i++)
            marks[i].isOn = i == index;
    }
}
