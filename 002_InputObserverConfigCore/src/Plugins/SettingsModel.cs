using System.Collections.Generic;

// Neutral vocabulary for settings pages.
//
// A module or model PLUGIN describes its configuration as sections of
// typed fields, and the host renders it.  The same shapes cross both
// plugin ABIs: a model supplies them from Meta_SettingsSections and
// answers typed reads from Meta_SettingsGet (a static module's pages
// are native); the Qt host builds its pages from them either way.

namespace Input.Observer.Config.Core.Plugins;


/// A typed field value.  Exactly the field of Kind is meaningful;
/// Text covers Choice (its value), Text and TextArea.
public sealed record SettingValue(SettingKind Kind,
                                  bool Bool = false,
                                  long Int = 0,
                                  double Double = 0,
                                  uint Color = 0,
                                  string Text = "")
{
    /// <summary>
    /// Each factory sets Kind and the one matching slot; the rest keep their zero defaults (false,
    /// 0, 0.0, empty text), so equality compares those too.
    /// </summary>
    public static SettingValue Of(bool value)        => new(SettingKind.Bool, Bool: value);
    public static SettingValue OfInt(long value)     => new(SettingKind.Int, Int: value);
    /// <summary>
    /// A Text field with SecondsAsFloat is also carried this way, as whole seconds.
    /// </summary>
    public static SettingValue OfDouble(double value)
        => new(SettingKind.Double, Double: value);
    /// <summary>
    /// The colour is packed ARGB in one uint, alpha in the top byte.
    /// </summary>
    public static SettingValue OfColor(uint argb)    => new(SettingKind.Color, Color: argb);
    /// <summary>
    /// Kind is taken as given so one factory serves Choice, Text and TextArea; nothing stops a
    /// non-text kind, which would leave every other slot at its default.
    /// </summary>
    public static SettingValue OfText(SettingKind kind, string text)
        => new(kind, Text: text);
}

/// A section: a card on a material page, one per entry of Meta_PluginInfo.Sections.
/// StyleId is the MaterialStyleApi section constant the host applies.
public sealed record SettingsSection(string Key,
                                     string Label,
                                     uint StyleId,
                                     string SoundToggleKey,
                                     bool SoundOn);

/// One dropdown item; Value is what the model stores, Label what reads.
public sealed record SettingChoice(string Value, string Label);

/// One settings field.  Min..Max bound an Int or a stored Float, and
/// Decimals the displayed precision; Choices belong to Choice only; Text
/// with SecondsAsFloat is Float holding whole seconds.  ReadOnly fields
/// display (and reset) but ignore writes.  Default is the catalogue
/// default, from which the host seeds its UI state.
public sealed record SettingField(SettingKind Kind,
                                  string Key,
                                  string Label,
                                  double Min,
                                  double Max,
                                  int Decimals,
                                  IReadOnlyList<SettingChoice> Choices,
                                  SettingValue Value,
                                  SettingValue Default,
                                  bool ReadOnly = false);


/// The request a hosted entry point receives (json on the wire):
///   {"op":"sections"}
///   {"op":"get","key":<section>,"first":<field index>}
///   {"op":"set","key":<field key>,"value":{"kind":"int","int":3}}
///   {"op":"reset","key":<section>}
public sealed record HostedSettingsRequest(SettingsOp Op,
                                           string Key = "",
                                           int FirstField = 0,
                                           SettingValue? Value = null)
{
    /// <summary>
    /// Op alone; Key stays empty and FirstField 0, so a "sections" request carries no section or
    /// field index.
    /// </summary>
    public static HostedSettingsRequest ListSections() => new(SettingsOp.ListSections);
    public static HostedSettingsRequest GetSection(string key, int firstField)
        => new(SettingsOp.GetSection, Key: key, FirstField: firstField);
    /// <summary>
    /// Value is the only payload Set carries; the other factories leave it null, so a handler
    /// reading Value should expect it only for Set.
    /// </summary>
    public static HostedSettingsRequest Set(string fieldKey, SettingValue value)
        => new(SettingsOp.SetValue, Key: fieldKey, Value: value);
    /// <summary>
    /// FirstField is left at 0 here, though the section delivered after a reset is located by
    /// FirstField.
    /// </summary>
    public static HostedSettingsRequest ResetSection(string key)
        => new(SettingsOp.ResetSection, Key: key);
}
