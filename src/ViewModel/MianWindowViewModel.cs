/*
 * Holds the main window's state and opens Windows accessibility settings pages. LaunchSettingsPage
 * looks up the chosen item's ms-settings URI, starts it, and logs any failure instead of throwing.
 * PageContent notifies bindings through SetProperty; the scroll bar visibilities do not.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Controls;

namespace teltaRix.ViewModel
{
    public class MianWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Every member has an entry in settingsPageUris, so a new member needs one too, or
        /// launching it only logs a lookup failure.
        /// </summary>
        public enum AccessibilityItems
        {
            TextSize,
            MousePointerAndTouch,
            TextCursor,
            Magnifier,
            ColorFilter,
            ContrastTheme,
            Narrator,
            Audio,
            Subtitle,
        };

        /// <summary>
        /// The Windows Settings page that each item opens.
        /// </summary>
        private static readonly Dictionary<AccessibilityItems, string> settingsPageUris = new Dictionary<AccessibilityItems, string>
        {
            { AccessibilityItems.TextSize, "ms-settings:easeofaccess-display" },
            { AccessibilityItems.MousePointerAndTouch, "ms-settings:easeofaccess-mousepointer" },
            { AccessibilityItems.TextCursor, "ms-settings:easeofaccess-cursor" },
            { AccessibilityItems.Magnifier, "ms-settings:easeofaccess-magnifier" },
            { AccessibilityItems.ColorFilter, "ms-settings:easeofaccess-colorfilter" },
            { AccessibilityItems.ContrastTheme, "ms-settings:easeofaccess-highcontrast" },
            { AccessibilityItems.Narrator, "ms-settings:easeofaccess-narrator" },
            { AccessibilityItems.Audio, "ms-settings:easeofaccess-audio" },
            { AccessibilityItems.Subtitle, "ms-settings:easeofaccess-closedcaptioning" },
        };

        public static MianWindowViewModel Instance { get; } = new MianWindowViewModel();

        private object _pageContent = null;

        public object PageContent
        {
            get { return _pageContent; }
            // Raises PropertyChanged on each set, even when the new value equals the old one.
            set { SetProperty(ref _pageContent, value); }
        }

        /// <summary>
        /// Plain auto-properties: setting them raises no PropertyChanged, so a binding keeps
        /// whatever value it read last.
        /// </summary>
        public ScrollBarVisibility VScrollBarVisibility { get; set; }
        public ScrollBarVisibility HScrollBarVisibility { get; set; }

        public void LaunchSettingsPage(AccessibilityItems item)
        {
            try
            {
                // A value missing from the map throws KeyNotFoundException here, which the catch
                // logs the same way as a failed start.
                Process.Start(settingsPageUris[item]);
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }
    }
}
