using System;

// Draws a separator bar above the field in the inspector; marks only.
[AttributeUsage(AttributeTargets.Field)]
public class HowinInspectorBarAttribute : Attribute
{
}
