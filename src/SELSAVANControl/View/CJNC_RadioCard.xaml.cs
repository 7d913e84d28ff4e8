/*
 * Shows a name label and a toggle whose checked state follows a number. CardName writes into
 * CardNameBlock and ParValue sets ToggleBlock.IsChecked, each through its property-changed
 * callback.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CyveBex.SELSAVANControl.View
{
    /// <summary>
    /// Interaction logic for CJNC_RadioCard.xaml
    /// </summary>
    public partial class CJNC_RadioCard : UserControl
    {
        public CJNC_RadioCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default text is "CardName", and a change only updates CardNameBlock.Text; the
        /// default itself raises no callback.
        /// </summary>
        public static readonly DependencyProperty CardNameProperty =
                DependencyProperty.Register("CardName", typeof(string), typeof(CJNC_RadioCard),
                    new PropertyMetadata("CardName", (e, arg) =>
                    {
                        var obj = e as CJNC_RadioCard;
                        if (obj != null)
                        {
                            obj.CardNameBlock.Text = arg.NewValue as string;
                        }
                    }));

        [Bindable(true)]
        [Category("扩展属性")]
        public string CardName
        {
            get { return (string)GetValue(CardNameProperty); }
            set { SetValue(CardNameProperty, value); }
        }
        /// <summary>
        /// Any nonzero value checks the toggle and exactly 0 unchecks it, so 0.5 and -1 both check
        /// it. NaN is not equal to 0, so it checks the toggle too.
        /// </summary>
        public static readonly DependencyProperty ParValueProperty =
                DependencyProperty.Register("ParValue", typeof(double), typeof(CJNC_RadioCard),
                    new PropertyMetadata(0.0, (e, arg) =>
                    {
                        var obj = e as CJNC_RadioCard;
                        if (obj != null)
                        {
                            obj.ToggleBlock.IsChecked = (double)arg.NewValue == 0 ? false : true;
                        }
                    }));
        [Bindable(true)]
        [Category("扩展属性")]
        public double ParValue
        {
            get { return (double)GetValue(ParValueProperty); }
            set { SetValue(ParValueProperty, value); }
        }
    }
}
