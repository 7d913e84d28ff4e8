/*
 * A bindable ring gauge showing a title, a ring whose fill percentage comes from Value measured
 * against MinValue and MaxValue, a value text, a unit text and an icon. Each property's change
 * callback writes straight into a named XAML element, and Value is first converted to a
 * percentage. MinValue and MaxValue have empty callbacks, so changing the range alone does not
 * redraw the ring. Set the range before Value, because the percentage uses the range that is
 * current at the moment Value changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CyveBex.SELSAVANControl.View
{
    /// <summary>
    /// CJNC_CirclePrograssBar.xaml 的交互逻辑
    /// </summary>
    public partial class CJNC_CirclePrograssBar : UserControl
    {
        public CJNC_CirclePrograssBar()
        {
            InitializeComponent();
        }



        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);

            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        public double MaxValue
        {
            get
            {
                return (double)GetValue(MaxValueProperty);

            }
            set
            {
                SetValue(MaxValueProperty, value);
            }
        }
        public double MinValue
        {
            get
            {
                return (double)GetValue(MinValueProperty);

            }
            set
            {
                SetValue(MinValueProperty, value);
            }
        }
        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);

            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public string ValueString
        {
            get
            {
                return (string)GetValue(ValueStringProperty);

            }
            set
            {
                SetValue(ValueStringProperty, value);
            }
        }
        public string Unit
        {
            get
            {
                return (string)GetValue(UnitProperty);

            }
            set
            {
                SetValue(UnitProperty, value);
            }
        }

        public string ImagePath
        {
            get
            {
                return (string)GetValue(ImagePathProperty);
            }
            set
            {
                SetValue(ImagePathProperty, value);
            }
        }

        /// <summary>
        /// The "Title" default is not copied into the text block, because the callback runs only on
        /// a change.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
          DependencyProperty.Register("Title", typeof(string), typeof(CJNC_CirclePrograssBar),
                  new PropertyMetadata("Title",
                      (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                      {
                          CJNC_CirclePrograssBar options = e as CJNC_CirclePrograssBar;
                          if (options != null)
                              options.TitleTextBlock.Text = arg.NewValue as string;
                      }));


        public static readonly DependencyProperty MaxValueProperty =
          DependencyProperty.Register("MaxValue", typeof(double), typeof(CJNC_CirclePrograssBar),
                  new PropertyMetadata(0.0,
                      (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                      {
                      }));


        public static readonly DependencyProperty MinValueProperty =
          DependencyProperty.Register("MinValue", typeof(double), typeof(CJNC_CirclePrograssBar),
                  new PropertyMetadata(0.0,
                      (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                      {
                      }));


        /// <summary>
        /// The default 100.0 does not run the callback, so the ring shows whatever the XAML sets
        /// until Value first changes.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(CJNC_CirclePrograssBar),
                new PropertyMetadata(100.0,
                    (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                    {
                        CJNC_CirclePrograssBar options = e as CJNC_CirclePrograssBar;
                        if (options != null)
                        {
                            // If none of the three branches below matches, the ring keeps its
                            // previous value. This happens, for example, when both bounds are at
                            // their default 0, or when the value is negative and Min is
                            // non-negative.
                            double value = (double)arg.NewValue;

                            #region 		设置圆环进度显示值



                            // 若设置值为负数 [对同步电机电角度进行百分比换算]
                            if (options.MinValue < 0 && options.MaxValue <= 0 && value <= 0)
                            {
                                // For a range fully at or below zero, the magnitude is scaled by
                                // |Min| - |Max|: Min -180, Max 0, value -90 gives 90*100/180 = 50.
                                // The value is not offset by Max, so Min -180, Max -20, value -100
                                // gives 100*100/160 = 62.5.
                                options.CircleProgressBar.Value = Math.Abs(value) * 100 / (Math.Abs(options.MinValue) - Math.Abs(options.MaxValue));
                            }
                            // 若设置值为负数 [对负载转矩 直流电压 进行百分比换算]
                            else if (options.MinValue < 0 && options.MaxValue > 0)
                            {
                                // For a range that spans zero, each sign is scaled against its own
                                // end: with Min -50 and Max 100, value -25 gives 50 and value 40
                                // gives 40, so the ring shows magnitude, not position across the
                                // whole range.
                                if (value < 0)
                                    options.CircleProgressBar.Value = Math.Abs(value) * 100 / Math.Abs(options.MinValue);
                                else
                                    options.CircleProgressBar.Value = value * 100 / options.MaxValue;
                            }
                            // 若设置值为正数 [对目标转速  运行转速等进行百分比换算]
                            else if (options.MinValue >= 0 && options.MaxValue > 0 && value >= 0)
                            {
                                // For a non-negative range this is a linear position: Min 500, Max
                                // 1500, value 1000 gives 50. Values above Max give more than 100,
                                // since nothing clamps them.
                                options.CircleProgressBar.Value = (((value - options.MinValue) / (options.MaxValue - options.MinValue)) * 100);
                            }
                            #endregion
                        }
                    }));


        public static readonly DependencyProperty ValueStringProperty =
            DependencyProperty.Register("ValueString", typeof(string), typeof(CJNC_CirclePrograssBar),
                new PropertyMetadata("0",
                    (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                    {
                        CJNC_CirclePrograssBar options = e as CJNC_CirclePrograssBar;
                        if (options != null)
                        {
                            // The text is shown as given and is not derived from Value, so the
                            // caller formats it separately and the two can disagree.
                            options.BarValueTextBlock.Text = arg.NewValue as string;

                        }
                            
                    }));


        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register("Unit", typeof(string), typeof(CJNC_CirclePrograssBar),
                new PropertyMetadata("--",
                    (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                    {
                        CJNC_CirclePrograssBar options = e as CJNC_CirclePrograssBar;
                        if (options != null)
                            options.UnitTextBlock.Text = arg.NewValue as string;
                    }));


        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.Register("ImagePath", typeof(string), typeof(CJNC_CirclePrograssBar),
                new PropertyMetadata("--",
                 (DependencyObject e, DependencyPropertyChangedEventArgs arg) =>
                 {
                     CJNC_CirclePrograssBar options = e as CJNC_CirclePrograssBar;
                     if (options != null)
                     {
                         // A null value leaves the current image, and any other string is loaded
                         // as a relative URI. The "--" default never reaches this code, since
                         // defaults do not invoke callbacks.
                         string ret = arg.NewValue as string;
                         if (ret != null)
                             options.TypeImage.Source = new BitmapImage(new Uri(ret, UriKind.Relative));
                     }
                 }));

    }
}
