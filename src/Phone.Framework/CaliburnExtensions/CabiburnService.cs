/*
 * Defines two XAML attached properties that pull an object from the IoC container when set on an
 * element. Type makes that object the Caliburn action target and leaves DataContext alone, while
 * TypeWithDataContext makes it the element's DataContext. Both do nothing in the designer.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;

namespace Phone.Framework.CaliburnExtensions
{
    public class CabiburnService
    {
        public static readonly DependencyProperty TypeProperty = DependencyProperty.RegisterAttached("Type", typeof(Type), typeof(CabiburnService), new PropertyMetadata(delegate(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            FrameworkElement element = sender as FrameworkElement;

            if (DesignerProperties.GetIsInDesignMode(element))
            {
                return;
            }

            Type serviceType = args.NewValue as Type;
            
            // The instance is resolved by type with a null key.
            Caliburn.Micro.Action.SetTargetWithoutContext(element, IoC.GetInstance(serviceType, null));
        }));

        public static readonly DependencyProperty TypeWithDataContextProperty = DependencyProperty.RegisterAttached("TypeWithDataContext", typeof(string), typeof(CabiburnService), new PropertyMetadata(delegate(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            FrameworkElement element = sender as FrameworkElement;

            if (DesignerProperties.GetIsInDesignMode(element))
            {
                return;
            }

            // The string goes through Type.GetType, so a type outside this assembly and mscorlib
            // needs its assembly-qualified name.
            string serviceType = args.NewValue.ToString();
            Type type = Type.GetType(serviceType);

            element.DataContext= IoC.GetInstance(type, null);
        }));


        /// <summary>
        /// These static Get and Set pairs let XAML read and write the attached values by
        /// convention.
        /// </summary>
        public static Type GetType(DependencyObject obj)
        {
            return (Type)obj.GetValue(TypeProperty);
        }

        public static void SetType(DependencyObject obj,Type value)
        {
            obj.SetValue(TypeProperty, value);
        }

        public static string GetTypeWithDataContext(DependencyObject obj)
        {
            return (string)obj.GetValue(TypeWithDataContextProperty);
        }

        public static void SetTypeWithDataContext(DependencyObject obj,string value)
        {
            obj.SetValue(TypeWithDataContextProperty, value);
        }
    }
}
