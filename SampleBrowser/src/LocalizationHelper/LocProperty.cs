using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Media;
using SampleBrowser.Common;

namespace SampleBrowser.LocalizationHelper
{
    /// <summary>
    /// Registry of every localized XAML property. UpdateProperties re-reads each key under
    /// CommonConstants.CurrentCultrue, so that culture must be set first. It holds its targets
    /// weakly, and an entry whose target is gone is dropped when another is added.
    /// </summary>
    public class XamlLoc
    {
        public static List<LocProperty> XamlProperties = new List<LocProperty>();

        public static void UpdateProperties()
        {
            foreach (LocProperty property in XamlProperties)
            {
                property.UpdateValue(property.GetValue());
            }
        }
    }

    public class LocProperty
    {
        WeakReference targetReference;
        object targetObject { get { return targetReference.Target; } }

        public bool IsAlive { get { return targetReference.IsAlive; } }
        object property;

        string resourceKey;

        public bool IsInDesignMode
        {
            get
            {
                if (targetObject is DependencyObject)
                {
                    return targetObject != null && DesignerProperties.GetIsInDesignMode((DependencyObject)targetObject);
                }
                else
                {
                    return false;
                }
            }
        }

        public LocProperty(object dobject, object pi, string key)
        {
            targetReference = new WeakReference(dobject);
            property = pi;
            resourceKey = key;
        }

        /// <summary>
        /// Called off the target's thread, this re-enters itself through the target's Dispatcher
        /// with Invoke and blocks until the UI thread has set the value. A property of any other
        /// kind is ignored.
        /// </summary>
        public void UpdateValue(object value)
        {
            // Read once, so the target cannot be collected between the checks below.
            object targetObject = this.targetObject;
            if (targetObject != null && targetObject is DependencyObject)
            {
                if (((DependencyObject)targetObject).CheckAccess())
                {
                    if (property is PropertyInfo)
                    {
                        ((PropertyInfo)property).SetValue(targetObject, value, null);
                    }
                    else if (property is DependencyProperty)
                    {
                        ((DependencyObject)targetObject).SetValue((DependencyProperty)property, value);
                    }
                }
                else
                {
                    ((DependencyObject)targetObject).Dispatcher.Invoke(new System.Threading.SendOrPostCallback(UpdateValue),
                    value);
                }
            }
        }

        public object GetValue()
        {
            try
            {
                // A FontFamily property needs a FontFamily object; SetValue would reject a plain
                // string.
                if (property is DependencyProperty && ((DependencyProperty)property).Name == "FontFamily")
                {
                    return new FontFamily(CommonConstants.CurrentResourceManager.GetString(resourceKey, CommonConstants.CurrentCultrue));
                }

                return CommonConstants.CurrentResourceManager.GetString(resourceKey, CommonConstants.CurrentCultrue);
            }
            catch
            {
                // GetString returns null for an unknown key rather than throwing, so a missing
                // string usually reaches the target as null. Failures such as a FontFamily built
                // from null end up here, and such a property gets the system's font instead.
                if (property is DependencyProperty && ((DependencyProperty)property).Name == "FontFamily")
                    return SystemFonts.MessageFontFamily;
                return "Resource not found: " + resourceKey;
            }
        }
    }

}
