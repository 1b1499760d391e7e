using System;

// Inspector button that calls the named method; marks only.
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HowinInspectorButtonAttribute : Attribute
{
    public string label;
    public string methodName;
    public int order;

    public HowinInspectorButtonAttribute(string label, string methodName)
    {
        this.label = label;
        this.methodName = methodName;
    }
}
