/*
 * Shows a labelled numeric parameter with a text box for editing it. ParName, ParValue, ReadOnly
 * and Enable are dependency properties whose change callbacks copy the new value into
 * TextBlock_ParName or Textbox_Value, while ParValueMax and ParValueMin are string limits read
 * only when input is committed. The key handler passes digits, period, minus and Enter; Enter
 * parses and range-checks the text, then commits it to ParValue or restores the last committed
 * value and shows an error box. Losing focus commits the text once it and both limits parse.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CyveBex.SELSAVANControl.View
{
    public partial class CJNC_TextBox : UserControl
    {
        /// <summary>
        /// The callback fires only when the value changes, so the default "ParName" is never copied
        /// into TextBlock_ParName; the label keeps its XAML text until a different name is set.
        /// </summary>
        public static readonly DependencyProperty ParNameProperty = DependencyProperty.Register(
        "ParName",                       // 属性名称
        typeof(string),                  // 属性类型
        typeof(CJNC_TextBox),              // 属性所属类（即本控件）
        new PropertyMetadata("ParName",   // 默认值
            new PropertyChangedCallback((e, arg) =>
            {
                if (e is CJNC_TextBox uc)
                {
                    uc.TextBlock_ParName.Text = arg.NewValue as string;
                }
            })
       ));
        [Bindable(true), Category("扩展属性")]
        public string ParName
        {
            get { return (string)GetValue(ParNameProperty); }
            set { SetValue(ParNameProperty, value); }
        }

        /// <summary>
        /// ParValue is the last committed text; setting it from code or a binding overwrites
        /// whatever is being typed, and both handlers write it back into the box when input is
        /// rejected.
        /// </summary>
        public static readonly DependencyProperty ParValueProperty = DependencyProperty.Register(
            "ParValue",                                        // 属性名称
            typeof(string),                                    // 属性类型
            typeof(CJNC_TextBox),                                // 属性所属类（即本控件）
            new PropertyMetadata(null,                         // 默认值
                new PropertyChangedCallback((e, arg) =>
                {
                    if (e is CJNC_TextBox uc)
                    {
                        uc.Textbox_Value.Text = (string)arg.NewValue;
                    }
                })
        ));
        [Bindable(true), Category("扩展属性")]
        public string ParValue
        {
            get { return (string)GetValue(ParValueProperty); }
            set { SetValue(ParValueProperty, value); }
        }

        /// <summary>
        /// No metadata, so the default is null, which the Enter handler treats as no upper bound;
        /// with max null and min "0" any non-negative number is accepted.
        /// </summary>
        public static readonly DependencyProperty ParValueMaxProperty = DependencyProperty.Register(
            "ParValueMax",                                       // 属性名称
            typeof(string),                                    // 属性类型
            typeof(CJNC_TextBox)                                 // 属性所属类（即本控件）
        );
        [Bindable(true), Category("扩展属性")]
        public string ParValueMax
        {
            get { return (string)GetValue(ParValueMaxProperty); }
            set { SetValue(ParValueMaxProperty, value); }
        }

        public static readonly DependencyProperty ParValueMinProperty = DependencyProperty.Register(
            "ParValueMin",                                       // 属性名称
            typeof(string),                                    // 属性类型
            typeof(CJNC_TextBox)                                 // 属性所属类（即本控件）
        );
        [Bindable(true), Category("扩展属性")]
        public string ParValueMin
        {
            get { return (string)GetValue(ParValueMinProperty); }
            set { SetValue(ParValueMinProperty, value); }
        }

        /// <summary>
        /// The default true is not pushed through the callback, which runs only on change, so
        /// Textbox_Value.IsReadOnly keeps its XAML value until ReadOnly is set to false.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register(
            "ReadOnly",                                        // 属性名称
            typeof(bool),                                    // 属性类型
            typeof(CJNC_TextBox),                                // 属性所属类（即本控件）
            new PropertyMetadata(true,                         // 默认值
                new PropertyChangedCallback((e, arg) =>
                {
                    if (e is CJNC_TextBox uc)
                    {
                        uc.Textbox_Value.IsReadOnly = (bool)arg.NewValue;
                    }
                })
        ));
        [Bindable(true), Category("扩展属性")]
        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        /// <summary>
        /// As with ReadOnly, the default true does not reach Textbox_Value.IsEnabled; only a change
        /// to false, or back to true, does.
        /// </summary>
        public static readonly DependencyProperty EnableProperty = DependencyProperty.Register(
            "Enable",                                        // 属性名称
            typeof(bool),                                    // 属性类型
            typeof(CJNC_TextBox),                                // 属性所属类（即本控件）
            new PropertyMetadata(true,                         // 默认值
                new PropertyChangedCallback((e, arg) =>
                {
                    if (e is CJNC_TextBox uc)
                    {
                        uc.Textbox_Value.IsEnabled = (bool)arg.NewValue;
                    }
                })
        ));
        [Bindable(true), Category("扩展属性")]
        public bool Enable
        {
            get { return (bool)GetValue(EnableProperty); }
            set { SetValue(EnableProperty, value); }
        }

        public CJNC_TextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keys left with e.Handled false reach the text box; every other key is marked handled.
        /// Only the Key value is tested, not modifier state.
        /// </summary>
        private void Textbox_Value_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
                return;
            }
            if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {
                e.Handled = false;
                return;
            }
            if (e.Key == Key.OemPeriod)
            {
                e.Handled = false;
                return;
            }
            if (e.Key == Key.OemMinus)
            {
                e.Handled = false;
                return;
            }
            if (e.Key == Key.Enter)
            {
                e.Handled = false;
                try
                {
                    // Parsing failures of the text or either limit land in the catch below. That
                    // includes empty text, a lone "-" or "1.2.3". A limit that is not set leaves
                    // that side open.
                    var value = Convert.ToDouble(Textbox_Value.Text.Trim());
                    var valueMax = this.ParValueMax == null ? double.MaxValue : Convert.ToDouble(this.ParValueMax);
                    var valueMin = this.ParValueMin == null ? double.MinValue : Convert.ToDouble(this.ParValueMin);
                    // Example: min "0", max "100", typed "150": 150 > 100, so the box reverts to
                    // ParValue and the message reads 数据超过限制(0~100).
                    if ((value < valueMin) || (value > valueMax))
                    {
                        this.Textbox_Value.Text = this.ParValue;
                        throw new Exception($"数据超过限制({this.ParValueMin}~{this.ParValueMax})");
                    }
                    // The untrimmed text is stored, so " 42 " stays " 42 "; the ParValue callback
                    // then writes the same text back into the box.
                    this.ParValue = this.Textbox_Value.Text;
                }
                catch (Exception ex)
                {
                    // Restoring ParValue discards the rejected input; if nothing was committed yet
                    // ParValue is null and the box is emptied.
                    this.Textbox_Value.Text = this.ParValue;
                    HandyControl.Controls.MessageBox.Error(ex.Message, "异常");
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        private void Textbox_Value_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                var value = Convert.ToDouble(Textbox_Value.Text.Trim());
                var valueMax = Convert.ToDouble(this.ParValueMax);
                var valueMin = Convert.ToDouble(this.ParValueMin);
                this.ParValue = this.Textbox_Value.Text;
            }
            catch (Exception ex)
            {
                this.Textbox_Value.Text = this.ParValue;
                HandyControl.Controls.MessageBox.Error(ex.Message, "程序异常");
            }
        }
    }
}
