/*
 * Shows a "name: value" pair. ParName goes into ParamName with a colon appended, and ParValue goes
 * unchanged into ParamValue, each through its change callback.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CyveBex.SELSAVANControl.View
{
    /// <summary>
    /// Interaction logic for CJNC_TextBlock.xaml
    /// </summary>
    public partial class CJNC_TextBlock : UserControl
    {
        public CJNC_TextBlock()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty ParNameProperty =
                DependencyProperty.Register("ParName", typeof(string), typeof(CJNC_TextBlock),
                    new PropertyMetadata("Name", (e, arg) =>
                    {
                        var obj = e as CJNC_TextBlock;
                        if (obj != null)
                        {
                            // The colon is added here, so ParName is given without one: "Speed"
                            // shows as "Speed:", and null shows as ":" alone.
                            obj.ParamName.Text = (arg.NewValue as string) + ":";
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
        /// The null default raises no callback, so ParamValue keeps its XAML text until the first
        /// change. After that, each new string is passed through as is, null included.
        /// </summary>
        public static readonly DependencyProperty ParValueProperty =
            DependencyProperty.Register("ParValue", typeof(string), typeof(CJNC_TextBlock),
                new PropertyMetadata(null, (e, arg) =>
                {
                    var obj = e as CJNC_TextBlock;
                    if (obj != null)
                    {
                        obj.ParamValue.Text = (string)arg.NewValue;
                    }
                }));

        [Bindable(true)]
        [Category("扩展属性")]
        public string ParValue
        {
            get { return (string)GetValue(ParValueProperty); }
            set { SetValue(ParValueProperty, value); }
        }
    }
}
