/*
 * Supplies four setting definitions to the settings framework through ISettingProvider, two in
 * each of two categories, each with a caption, an editor type and a string default.
 */
using Peltavex.Framework.Settings;
using System.Collections.Generic;

namespace Peltavex.Business.Academy.Settings
{
    public class EducationSettingProvider : ISettingProvider
    {


        /// <summary>
        /// Declares the enrollment numbering and tax settings; default values are strings,
        /// including the booleans and the 10 percent tax rate.
        /// </summary>
        public List<SettingDefinition> GetDefinitions()
        {
            // A new list is built on every call, so a caller that changes the returned definitions
            // does not affect later calls.
            return new List<SettingDefinition>()
            {
                new SettingDefinition("Enrollment.CodeMode")
                {
                    // The Combo's selectable values come from the AddItem calls chained after the
                    // initializer, and the default YearSequence is the key of the second entry.
                    Caption = "روش شماره گذاری ثبت نام",
                    Category = "ثبت نام",
                    EditorType = SettingEditorType.Combo,
                    DefaultValue = "YearSequence"
                }
                .AddItem("Manual", "دستی")
                .AddItem("YearSequence", "سال + شماره"),

                new SettingDefinition("Enrollment.AutoGenerateCode")
                {
                    Caption = "تولید خودکار شماره ثبت نام",
                    Category = "ثبت نام",
                    EditorType = SettingEditorType.Check,
                    DefaultValue = "True"
                },
                  new SettingDefinition("Financial.Tax.Enabled")
    {
        Caption = "مالیات بر ارزش افزوده محاسبه شود",
        Category = "مالی",
        EditorType = SettingEditorType.Check,
        DefaultValue = "False"
    },

    new SettingDefinition("Financial.Tax.Percent")
    {
        Caption = "درصد مالیات",
        Category = "مالی",
        EditorType = SettingEditorType.Number,
        DefaultValue = "10"
    },

            };
        }
    }
}
