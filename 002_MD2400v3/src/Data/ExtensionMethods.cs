/*
 * Runs an action on a WPF element right away if it is already loaded, and otherwise once when its
 * Loaded event first fires.
 */
using System;
using System.Windows;

namespace MD2400v3.Data
{
    public static class ExtensionMethods
    {
        public static void DoWhenLoaded<T>(this T element, Action<T> action) where T : FrameworkElement
        {
            // based on element loaded state you can use these 2 approaches

            if (element.IsLoaded)
            {
                action(element);
            }
            else
            {
                RoutedEventHandler handler = null;

                handler = (sender, e) => 
                {
                    // Removing the handler before running the action keeps it to a single call if
                    // Loaded fires again.
                    element.Loaded -= handler;
                    action(element);
                };

                element.Loaded += handler;
            }
        }
    }
}
