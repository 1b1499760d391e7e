using System;

// Opens an inspector group box; folded tells whether it starts closed.
[AttributeUsage(AttributeTargets.Field)]
public class HowinInspectorBoxStartAttribute : Attribute
{
    public bool folded;

    public HowinInspectorBoxStartAttribute(bool folded)
    {
        this.folded = folded;
    }
}
