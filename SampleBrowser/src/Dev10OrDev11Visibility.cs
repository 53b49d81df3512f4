/*
 * Holds two independent WPF Visibility values, one for Dev10 and one for Dev11 or later, each
 * raising a change notification only when its value changes.
 */
using System.Windows;
using SampleBrowser.Models;

namespace SampleBrowser
{
    public class Dev10OrDev11Visibility : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Unset, this field holds Visibility.Visible, the enum's default, as does isDev10.
        /// </summary>
        private Visibility isDev11OrLater;

        public Visibility IsDev11OrLater
        {
            get
            {
                return this.isDev11OrLater;
            }
            set
            {
                // Assigning the current value again is ignored, so no notification is raised.
                if (this.isDev11OrLater != value)
                {
                    this.isDev11OrLater = value;
                    this.NotifyPropertyChanged(p => p.IsDev11OrLater);
                }
            }
        }

        private Visibility isDev10;

        public Visibility IsDev10
        {
            get
            {
                return this.isDev10;
            }
            set
            {
                // Same guard; setting IsDev10 never changes IsDev11OrLater.
                if (this.isDev10 != value)
                {
                    this.isDev10 = value;
                    this.NotifyPropertyChanged(p => p.IsDev10);
                }
            }
        }
    }
}
