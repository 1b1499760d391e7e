/*
 * Field marker attribute with no data; only its presence counts.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class HowinInspectorHideAttribute : Attribute
{
}
