/*
 * Maps each language choice, numbered 0 to 3 in declared order, to the pack URI of a string
 * resource dictionary held in its Description attribute.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum LanguageEnum
    {
        [Description("pack://application:,,,/GalriTra.Resource;component/Theme/Default/String/Strings_ch.xaml")]
        Chinese,
        [Description("pack://application:,,,/GalriTra.Resource;component/Theme/Default/String/Strings_en.xaml")]
        English,
        [Description("pack://application:,,,/GalriTra.Resource;component/Theme/Default/String/Strings_ru.xaml")]
        Russian,
        /// <summary>
        /// Uzbekistan carries the same URI as Russian, so reading the Description gives the same
        /// dictionary for both.
        /// </summary>
        [Description("pack://application:,,,/GalriTra.Resource;component/Theme/Default/String/Strings_ru.xaml")]
        Uzbekistan,

    }
}
