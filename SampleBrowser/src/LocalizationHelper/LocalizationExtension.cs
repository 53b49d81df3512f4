using System;
using System.Linq;
using SampleBrowser.Common;

using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Threading;
namespace SampleBrowser.LocalizationHelper
{
    /// <summary>
    /// XAML markup extension that looks up a string resource by key and registers the target
    /// property. XamlLoc.UpdateProperties can then re-set that property after a language change.
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    [ContentProperty("ResourceName")]
    public class LocalizationExtension : MarkupExtension
    {
        string name;
        public LocalizationExtension()
        {
        }

        public LocalizationExtension(string name)
        {
            ResourceName = name;
        }

        public string ResourceName
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            LocProperty locProperty;
      
            try
            {
                //try to get the property target
                IProvideValueTarget TargetProvider =
                    serviceProvider.GetService(typeof(IProvideValueTarget))
                    as IProvideValueTarget;

                //if null return null
                if (TargetProvider == null)
                    return null;

                //if markup extension is called from style setter return self 
                //so that it can be evaluated later
                if (TargetProvider.TargetObject is Setter)
                    return this;

                if (TargetProvider.TargetObject is DependencyObject)
                {
                    DependencyObject targetObject = TargetProvider.TargetObject as DependencyObject;
                    object targetProperty = TargetProvider.TargetProperty;

                    locProperty = new LocProperty(targetObject, targetProperty, ResourceName);
                    // Each evaluation adds an entry; the static list holds the target weakly and
                    // drops the entries of targets already collected. In design mode the value is
                    // also re-set once the dispatcher is idle.
                    XamlLoc.XamlProperties.RemoveAll(p => !p.IsAlive);
                    XamlLoc.XamlProperties.Add(locProperty);

                    // is in design mode?
                    if (locProperty.IsInDesignMode)
                    {
                        targetObject.Dispatcher.BeginInvoke(new SendOrPostCallback(obj =>((LocProperty)obj).UpdateValue(((LocProperty)obj).GetValue())),
                            DispatcherPriority.ApplicationIdle, locProperty);
                    }
                    // The initial value comes from CommonConstants.CurrentCultrue at load time.
                    return locProperty.GetValue();
                }

                //if the target is not an instance of Dependencyobject like datatrigger, return self
                if (TargetProvider.TargetProperty is DependencyProperty ||
                    TargetProvider.TargetProperty is PropertyInfo)
                    return this;

                // Any other target with another kind of property gets null.
                return null;
            }
            catch
            {
                throw new Exception();
            }
        }

    }
}
