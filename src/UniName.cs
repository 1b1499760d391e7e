using UnityEngine;

/// This attribute can be applied to fields in MonoBehavior-derived classes for improved
/// clarity of communication about the field with designers. A more descriptive name for
/// the field can be specified.
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public class UniName : PropertyAttribute
{
    public string cnName = string.Empty;
    public bool enable = true;
    public bool showSaveLoadBtn;
    /// <summary>
    /// The given name is stored in cnName as the field's label. enable always starts true, and the
    /// save/load button defaults off.
    /// </summary>
    public UniName(string name, bool showSaveLoadBtn = false)
    {
        cnName = name;
        this.showSaveLoadBtn = showSaveLoadBtn;
    }
}
