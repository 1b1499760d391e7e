/*
 * Field marker attribute that closes an inspector group box.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class HowinInspectorBoxEndAttribute : Attribute
{
}
