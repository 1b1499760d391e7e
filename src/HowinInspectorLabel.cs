using System;

// Inspector caption for a field; marks only.
[AttributeUsage(AttributeTargets.Field)]
public class HowinInspectorLabelAttribute : Attribute
{
    public string label;
    public string toolTip;

    public HowinInspectorLabelAttribute(string label)
    {
        this.label = label;
    }
}
