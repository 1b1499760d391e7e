// Stands in for PlayMaker's editor attributes on actions and their fields (metadata only) and its action categories.
using System;

namespace HutongGames.PlayMaker
{
    public enum ActionCategory { Audio, ActionCategory_XX }

    /// <summary>
    /// Constructor arguments are dropped here, unlike PlayMaker, whose attributes keep them.
    /// </summary>
    public sealed class ActionCategoryAttribute : Attribute { public ActionCategoryAttribute(ActionCategory category) { } }
    public sealed class TitleAttribute : Attribute { public TitleAttribute(string text) { } }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }
    public sealed class RequiredFieldAttribute : Attribute { }
    public sealed class CheckForComponentAttribute : Attribute { public CheckForComponentAttribute(Type type) { } }
    public sealed class HasFloatSliderAttribute : Attribute { public HasFloatSliderAttribute(float min, float max) { } }
    public sealed class ObjectTypeAttribute : Attribute { public ObjectTypeAttribute(Type type) { } }
}
