/*
 * A bindable indicator control made of a text label and an ellipse that acts as an LED. Each
 * dependency property's change callback copies the new value into the matching XAML element, so
 * the display follows bindings without extra code in the host.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CyveBex.SELSAVANControl.View
{
    /// <summary>
    /// CJNC_BlinkLED.xaml 的交互逻辑
    /// </summary>
    public partial class CJNC_BlinkLED : UserControl
    {
        public CJNC_BlinkLED()
        {
            InitializeComponent();
        }

        [Bindable(true)]
        [Category("扩展属性")]
        public string ParName
        {
            get
            {
                return (string)GetValue(ParNameProperty);

            }
            set
            {
                SetValue(ParNameProperty, value);
            }
        }


        [Bindable(true)]
        [Category("扩展属性")]
        public double LED_State
        {
            get
            {
                return (double)GetValue(LED_StateProperty);
            }
            set
            {
                SetValue(LED_StateProperty, value);
            }
        }

        /// <summary>
        /// The "ParName" default never reaches the text block, because WPF runs change callbacks
        /// only when a value actually changes and not for metadata defaults, so the XAML text shows
        /// until the first set.
        /// </summary>
        public static readonly DependencyProperty ParNameProperty =
          DependencyProperty.Register("ParName", typeof(string), typeof(CJNC_BlinkLED),
                  new PropertyMetadata("ParName",
                      (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                      {
                          CJNC_BlinkLED options = e as CJNC_BlinkLED;
                          if (options != null)
                              options.TextBlock_ParName.Text = arg.NewValue as string;
                      }));


        public static readonly DependencyProperty LED_StateProperty =
            DependencyProperty.Register("LED_State", typeof(double), typeof(CJNC_BlinkLED),
                new PropertyMetadata(1.0d,
                    (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                    {
                        CJNC_BlinkLED options = e as CJNC_BlinkLED;
                        // The comparison is exact: 1.0 gives dark green, while 0, 0.5 or 2.0 all
                        // give light gray. The default 1.0 does not run this callback, so the
                        // first fill is whatever the XAML sets.
                        if (options != null)
                            options.Ellipse_LED_State.Fill = (double)arg.NewValue == 1.0 ? new SolidColorBrush(Colors.DarkGreen) : new SolidColorBrush(Colors.LightGray);
                    }));
    }
}
