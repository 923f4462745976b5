// Stand-in for the DevExpress WPF suite: its theme registry; a theme set on an element is inherited by its children.
using System;
using System.Collections.Generic;
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class Theme
    {
        private static readonly List<Theme> themes = new List<Theme>();

        /// <summary>
        /// This stub ignores name, category and glyphs; DevExpress's Theme keeps them.
        /// </summary>
        public Theme(string name, string fullName, string category, Uri smallGlyph = null, Uri largeGlyph = null)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }

        public string AssemblyName { get; set; }

        public static IEnumerable<Theme> Themes
        {
            get { return themes; }
        }

        public static void RegisterTheme(Theme theme)
        {
            themes.Add(theme);
        }
    }

    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached(
            "Theme", typeof(Theme), typeof(ThemeManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static void SetTheme(DependencyObject element, Theme theme)
        {
            element.SetValue(ThemeProperty, theme);
        }
    }
}
