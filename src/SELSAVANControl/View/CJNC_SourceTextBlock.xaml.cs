/*
 * Shows a parameter name beside one entry of a string list, picked by a byte index. ParValue
 * selects the entry and ParValueList supplies the list, and both callbacks write to
 * Textbox_ListItem, so the text reflects whichever property changed last. If the list is set after
 * the index, entry 0 is shown rather than the indexed one.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CyveBex.SELSAVANControl.View
{
    /// <summary>
    /// Interaction logic for CJNC_SourceTextBlock.xaml
    /// </summary>
    public partial class CJNC_SourceTextBlock : UserControl
    {
        public CJNC_SourceTextBlock()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The default text is "Name", and changes are copied into TextBlock_ParName.Text.
        /// </summary>
        public static readonly DependencyProperty ParNameProperty =
                DependencyProperty.Register("ParName", typeof(string), typeof(CJNC_SourceTextBlock),
                    new PropertyMetadata("Name", (e, arg) =>
                    {
                        var obj = e as CJNC_SourceTextBlock;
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
        public static readonly DependencyProperty ParValueProperty =
             DependencyProperty.Register("ParValue", typeof(byte), typeof(CJNC_SourceTextBlock),
                 new PropertyMetadata((byte)0, (e, arg) =>
                 {
                     var obj = e as CJNC_SourceTextBlock;
                     if (obj != null)
                     {
                         // The byte is widened to int and used only when the list exists and the
                         // index is below Count. For example, index 5 with three items leaves the
                         // shown text as it was.
                         int index = System.Convert.ToInt32(arg.NewValue);

                         if (obj.ParValueList != null && index < obj.ParValueList.Count && index >= 0)
                         {
                             obj.Textbox_ListItem.Text = obj.ParValueList[index];
                         }
                     }
                 }));

        [Bindable(true)]
        [Category("扩展属性")]
        public byte ParValue
        {
            get { return (byte)GetValue(ParValueProperty); }
            set { SetValue(ParValueProperty, value); }
        }

        /// <summary>
        /// This fires only when a different list instance is assigned, not when items are added or
        /// edited in the current list. A non-empty new list always shows its first item, whatever
        /// ParValue holds.
        /// </summary>
        public static readonly DependencyProperty ParValueListProperty =
             DependencyProperty.Register("ParValueList", typeof(BindingList<string>), typeof(CJNC_SourceTextBlock),
                 new PropertyMetadata(null, (e, arg) =>
                 {
                     var obj = e as CJNC_SourceTextBlock;
                     if (obj != null && obj.ParValueList != null && obj.ParValueList.Count > 0)
                     {
                         obj.Textbox_ListItem.Text = obj.ParValueList[0];  
                     }
                 }));


        [Bindable(true)]
        [Category("扩展属性")]
        public BindingList<string> ParValueList
        {
            get { return (BindingList<string>)GetValue(ParValueListProperty); }
            set { SetValue(ParValueListProperty, value); }
        }
    }
}
