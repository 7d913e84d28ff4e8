/*
 * A labeled drop-down that exposes its selection as an integer index, ParValue, over a bindable
 * string list, and passes read-only and enabled flags through to the inner ComboBox. Each
 * dependency property's callback updates the named XAML elements. ParValue and the combo box
 * selection form a loop: the ParValue callback sets SelectedIndex, and the SelectionChanged
 * handler writes a non-negative index back to ParValue, so a user pick or a clamped value settles
 * as the bound index.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CyveBex.SELSAVANControl.View
{
    /// <summary>
    /// CJNC_ComoboBox.xaml 的交互逻辑
    /// </summary>
    public partial class CJNC_ComoboBox : UserControl
    {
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
        public int ParValue
        {
            get
            {
                return (int)GetValue(ParValueProperty);
            }
            set
            {
                SetValue(ParValueProperty, value);
            }
        }

        [Bindable(true)]
        [Category("扩展属性")]
        public BindingList<string> ParValueList
        {
            get
            {
                return (BindingList<string>)GetValue(ParValueListProperty);
            }
            set
            {
                SetValue(ParValueListProperty, value);
            }
        }

        [Bindable(true)]
        [Category("扩展属性")]
        public bool ReadOnly
        {
            get
            {
                return (bool)GetValue(ReadOnlyProperty);
            }
            set
            {
                SetValue(ReadOnlyProperty, value);
            }
        }

        [Bindable(true)]
        [Category("扩展属性")]
        public bool Enable
        {
            get
            {
                return (bool)GetValue(EnableProperty);
            }
            set
            {
                SetValue(EnableProperty, value);
            }
        }

        public CJNC_ComoboBox()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty ParNameProperty =
           DependencyProperty.Register("ParName", typeof(string), typeof(CJNC_ComoboBox),
                   new PropertyMetadata("Name",
                       (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                       {
                           CJNC_ComoboBox options = e as CJNC_ComoboBox;
                           if (options != null)
                               options.TextBlock_ParName.Text = arg.NewValue as string;
                       }));

        /// <summary>
        /// The default 255 does not run the callback. With a list of fewer than 256 items, the list
        /// callback's range check also skips it, so nothing is preselected until ParValue is set.
        /// </summary>
        public static readonly DependencyProperty ParValueProperty =
            DependencyProperty.Register("ParValue", typeof(int), typeof(CJNC_ComoboBox),
                new PropertyMetadata(255,
                    (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                    {
                        CJNC_ComoboBox options = e as CJNC_ComoboBox;
                        if (options != null)
                        {
                            // The callback runs for every distinct new value, including indexes
                            // written back by SelectionChanged. Writing back the same index raises
                            // no further change, which ends the loop.
                            int value = (int)arg.NewValue;
                            // When ParValue is set before ParValueList, the list callback applies
                            // the index once the list arrives.
                            if (options.ParValueList != null)
                            {
                                // Out-of-range values are clamped to the last item, so with 3
                                // items both 5 and -1 select index 2. With an empty list the
                                // fallback is -1, which clears the selection.
                                if (value < options.ParValueList.Count && value >= 0)
                                    options.ComboBox_ListItem.SelectedIndex = value;
                                else
                                    options.ComboBox_ListItem.SelectedIndex = options.ParValueList.Count - 1;
                            }
                        }
                    }));

        public static readonly DependencyProperty ParValueListProperty =
            DependencyProperty.Register("ParValueList", typeof(BindingList<string>), typeof(CJNC_ComoboBox),
                new PropertyMetadata(null,
                    (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                    {
                        // Unlike the ParValue callback, this one never clamps: an out-of-range
                        // ParValue is simply not applied to the new list.
                        CJNC_ComoboBox options = e as CJNC_ComoboBox;
                        if (options != null)
                        {
                            // This reads the property rather than arg.NewValue, and both hold the
                            // new list here. WPF observes a BindingList's change notifications, so
                            // items later added to the same list appear without resetting
                            // ItemsSource.
                            options.ComboBox_ListItem.ItemsSource = options.ParValueList;
                            // A ParValue set earlier, or kept while the list was replaced, is
                            // selected in the new list.
                            if (options.ParValueList != null && options.ParValue < options.ParValueList.Count && options.ParValue >= 0)
                                options.ComboBox_ListItem.SelectedIndex = options.ParValue;
                        }
                    }));

        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register("ReadOnly", typeof(bool), typeof(CJNC_ComoboBox),
                new PropertyMetadata(true,
                    (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                    {
                        CJNC_ComoboBox options = e as CJNC_ComoboBox;
                        if (options != null)
                        {
                            // WPF honours IsReadOnly only when the combo box is editable. The
                            // default true, like Enable's default, does not run its callback.
                            options.ComboBox_ListItem.IsReadOnly = (bool)arg.NewValue;
                        }
                    }));

        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.Register("Enable", typeof(bool), typeof(CJNC_ComoboBox),
                new PropertyMetadata(true,
                    (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                    {
                        CJNC_ComoboBox options = e as CJNC_ComoboBox;
                        if (options != null)
                        {
                            options.ComboBox_ListItem.IsEnabled = (bool)arg.NewValue;
                        }
                    }));

        /// <summary>
        /// Writes the selection back to ParValue, which re-runs the ParValue callback. A clamped
        /// out-of-range value therefore becomes the new clamped index. A cleared selection, as
        /// when the list is replaced, leaves ParValue as it was.
        /// </summary>
        private void ComboBox_ListItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_ListItem.SelectedIndex >= 0)
                ParValue = ComboBox_ListItem.SelectedIndex;
        }

        private void ComboBox_ListItem_DropDownClosed(object sender, EventArgs e)
        {

        }
    }
}
