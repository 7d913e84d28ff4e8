/*
 * A labelled on/off switch. ParName titles it, ParValueDescLeft and ParValueDescRight fill the two
 * side texts, and ParValue mirrors ToggleButton_Value in both directions. Setting ParValue checks
 * or unchecks the toggle through its callback, and a click writes the toggle's state back into
 * ParValue through the click handler.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CyveBex.SELSAVANControl.View
{
    /// <summary>
    /// Interaction logic for CJNC_SwitchButton.xaml
    /// </summary>
    public partial class CJNC_SwitchButton : UserControl
    {
        public CJNC_SwitchButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default text is "TextBlock", and changes are copied into TextBlock_ParName.Text.
        /// </summary>
        public static readonly DependencyProperty ParNameProperty =
                DependencyProperty.Register("ParName", typeof(string), typeof(CJNC_SwitchButton),
                    new PropertyMetadata("TextBlock", (e, arg) =>
                    {
                        var obj = e as CJNC_SwitchButton;
                        if (obj != null)
                        {
                            obj.TextBlock_ParName.Text = arg.NewValue as string;
                        }
                    }));
        [Bindable(true)]
        [Category("扩展属性")]
        public string ParName
        {
            get { return (string)GetValue(ParNameProperty); }
            set { SetValue(ParNameProperty, value); }
        }

        /// <summary>
        /// The default is true, but a default raises no callback, so the toggle keeps its XAML
        /// state until ParValue actually changes to a different value.
        /// </summary>
        public static readonly DependencyProperty ParValueProperty =
            DependencyProperty.Register("ParValue", typeof(bool), typeof(CJNC_SwitchButton),
                new PropertyMetadata(true, (e, arg) =>
                {
                    var obj = e as CJNC_SwitchButton;
                    if (obj != null)
                    {
                        obj.ToggleButton_Value.IsChecked = (bool)arg.NewValue;
                    }
                }));

        [Bindable(true)]
        [Category("扩展属性")]
        public bool ParValue
        {
            get { return (bool)GetValue(ParValueProperty); }
            set { SetValue(ParValueProperty, value); }
        }


        /// <summary>
        /// This text is copied into TextBlock_Switch_Desc_Left, with "TextBlock" as the default.
        /// </summary>
        public static readonly DependencyProperty ParValueDescLeftProperty =
            DependencyProperty.Register("ParValueDescLeft", typeof(string), typeof(CJNC_SwitchButton),
                new PropertyMetadata("TextBlock", (e, arg) =>
                {
                    var obj = e as CJNC_SwitchButton;
                    if (obj != null)
                    {
                        obj.TextBlock_Switch_Desc_Left.Text = arg.NewValue as string;
                    }
                }));

        [Bindable(true)]
        [Category("扩展属性")]
        public string ParValueDescLeft
        {
            get { return (string)GetValue(ParValueDescLeftProperty); }
            set { SetValue(ParValueDescLeftProperty, value); }
        }

        /// <summary>
        /// This text is copied into TextBlock_Switch_Desc_Right, with "TextBlock" as the default.
        /// </summary>
        public static readonly DependencyProperty ParValueDescRightProperty =
            DependencyProperty.Register("ParValueDescRight", typeof(string), typeof(CJNC_SwitchButton),
                new PropertyMetadata("TextBlock", (e, arg) =>
                {
                    var obj = e as CJNC_SwitchButton;
                    if (obj != null)
                    {
                        obj.TextBlock_Switch_Desc_Right.Text = arg.NewValue as string;
                    }
                }));

        [Bindable(true)]
        [Category("扩展属性")]
        public string ParValueDescRight
        {
            get { return (string)GetValue(ParValueDescRightProperty); }
            set { SetValue(ParValueDescRightProperty, value); }
        }

        /// <summary>
        /// Writes the clicked state back into ParValue, and a null IsChecked counts as false. The
        /// resulting callback sets IsChecked to the value it already holds, so the round trip stops
        /// there. If ParValue already equals the new state, no callback runs at all.
        /// </summary>
        private void ToggleButton_Value_Click(object sender, RoutedEventArgs e)
        {
            ParValue = ToggleButton_Value.IsChecked == true;
        }
    }
}
