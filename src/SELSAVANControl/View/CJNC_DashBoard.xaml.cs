/*
 * Draws a 270-degree circular gauge on a canvas and turns a pointer to show a value. The Loaded
 * event and any change to Minimum or Maximum rebuild all ticks and labels through DrawScale.
 * DashValue changes only animate the pointer and recolour the readout through DrawAngle. Both
 * methods map a value to (value − Minimum) × 270 / (Maximum − Minimum) degrees and mark the top
 * 20% of the span in red.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace CyveBex.SELSAVANControl.View
{
    /// <summary>
    /// Interaction logic for CJNC_DashBoard.xaml
    /// </summary>
    public partial class CJNC_DashBoard : UserControl
    {
        /// <summary>
        /// The default text is "Label", and each change, null included, is copied straight into
        /// DashBoardNameLabel.
        /// </summary>
        public static readonly DependencyProperty DashNameProperty =
        DependencyProperty.Register("DashName", typeof(string), typeof(CJNC_DashBoard),
            new PropertyMetadata("Label", (e, arg) =>
            {
                var obj = e as CJNC_DashBoard;
                if (obj != null)
                {
                    obj.DashBoardNameLabel.Content = arg.NewValue as string;
                }
            }));
        public string DashName
        {
            get { return (string)GetValue(DashNameProperty); }
            set { SetValue(DashNameProperty, value); }
        }

        /// <summary>
        /// The default 0.0 raises no callback, so the pointer and the readout keep their XAML state
        /// until DashValue first changes.
        /// </summary>
        public static readonly DependencyProperty DashValueProperty =
        DependencyProperty.Register("DashValue", typeof(double), typeof(CJNC_DashBoard),
            new PropertyMetadata(0.0,OnValuePropertyChanged));

        public double DashValue
        {
            get { return (double)GetValue(DashValueProperty); }
            set { SetValue(DashValueProperty, value); }
        }

        /// <summary>
        /// The defaults -1000 and 1000 give a span of 2000, and changing either bound redraws the
        /// whole scale but not the pointer.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
        DependencyProperty.Register("Minimum", typeof(double), typeof(CJNC_DashBoard),
            new PropertyMetadata(-1000.0, OnPropertyChanged));

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        public static readonly DependencyProperty MaximumProperty =
        DependencyProperty.Register("Maximum", typeof(double), typeof(CJNC_DashBoard),
            new PropertyMetadata(1000.0, OnPropertyChanged));

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        /// <summary>
        /// The plate properties have no change callback and no explicit default, so the brushes
        /// start null and the thickness starts at all zeros.
        /// </summary>
        public static readonly DependencyProperty PlateBackgroundProperty =
        DependencyProperty.Register("PlateBackground", typeof(Brush), typeof(CJNC_DashBoard));

        public Brush PlateBackground
        {
            get { return (Brush)GetValue(PlateBackgroundProperty); }
            set { SetValue(PlateBackgroundProperty, value); }
        }

        public static readonly DependencyProperty PlateBorderBrushProperty =
        DependencyProperty.Register("PlateBorderBrush", typeof(Brush), typeof(CJNC_DashBoard));

        public Brush PlateBorderBrush
        {
            get { return (Brush)GetValue(PlateBorderBrushProperty); }
            set { SetValue(PlateBorderBrushProperty, value); }
        }
        public static readonly DependencyProperty PlateBorderThicknessProperty =
        DependencyProperty.Register("PlateBorderThickness", typeof(Thickness), typeof(CJNC_DashBoard));

        public Thickness PlateBorderThickness
        {
            get { return (Thickness)GetValue(PlateBorderThicknessProperty); }
            set { SetValue(PlateBorderThicknessProperty, value); }
        }
        public static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CJNC_DashBoard g = d as CJNC_DashBoard;
            g.DrawScale();
        }
        public static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CJNC_DashBoard g = d as CJNC_DashBoard;
            g.DrawAngle();
        }
        public CJNC_DashBoard()
        {
            InitializeComponent();
            // Drawing on Loaded is needed because Minimum and Maximum at their defaults raise no
            // change callback.
            Loaded += CJNC_DashBoard_Loaded;
        }

        private void CJNC_DashBoard_Loaded(object sender, RoutedEventArgs e)
        {
            DrawScale();
        }

        /// <summary>
        /// Rebuilds the scale from scratch, and clearing first keeps repeated calls from stacking
        /// ticks. Each integer step i from 0 to the span sits at i × 270 / span degrees, at point
        /// (200 − r·cos, 200 − r·sin). Step 0 lies left of centre, a third of the way reaches the
        /// top, and the end reaches the bottom. The default span gives 0.135° per step.
        /// </summary>
        private void DrawScale()
        {
            canvasPlate.Children.Clear();
            
            double angleCount = Maximum - Minimum;
            // A major tick falls on every tenth of the span, so a span of 2000 gives one every 200
            // steps, with i = 200 sitting at 27°.
            double baseAngleCount = angleCount / 10;
            for (double i = 0; i <= angleCount; i++)
            {
                Line line = new Line();

                // A major tick runs from radius 170 to 190 and is 3 thick, with a label showing i
                // + Minimum, so with the default range i = 200 reads -800.
                if (i % baseAngleCount == 0)
                {
                    line.X1 = 200 - 170 * Math.Cos(i * (270 / angleCount) * (Math.PI / 180));
                    line.Y1 = 200 - 170 * Math.Sin(i * (270 / angleCount) * (Math.PI / 180));

                    // Ticks turn red from 80% of the span onward, which with the defaults means i
                    // ≥ 1600, that is values of 600 and up.
                    line.Stroke = i / (Maximum - Minimum) >= 0.8 ? new SolidColorBrush(Colors.Red) : new SolidColorBrush(Colors.WhiteSmoke);
                    line.StrokeThickness = 3;

                    TextBlock textBlock = new TextBlock()
                    {
                        Text = (i + Minimum).ToString(),
                        Width = 40,
                        TextAlignment = TextAlignment.Right,
                        Foreground = i / (Maximum - Minimum) >= 0.8 ? new SolidColorBrush(Colors.Red) : new SolidColorBrush(Colors.WhiteSmoke),
                        RenderTransform = new RotateTransform { Angle = 45, CenterX = 40 / 2 - 3, CenterY = 8 },
                        FontSize = 14
                    };

                    // The label anchor is on radius 155 (340/2 − 15), shifted 17 left and 15 up,
                    // so the 40-wide right-aligned text, rotated 45° about (17, 8), sits inside
                    // the tick ring.
                    Canvas.SetLeft(textBlock, (200 - ((340 / 2 - 15) * Math.Cos(i * (270 / angleCount) * (Math.PI / 180)))) - (40 / 2 - 3));
                    Canvas.SetTop(textBlock, (200 - ((340 / 2 - 15) * Math.Sin(i * (270 / angleCount) * (Math.PI / 180)))) - 15);
                    canvasPlate.Children.Add(textBlock);
                }
                else
                {
                    // Minor ticks split each major interval into five, so a span of 2000 gives one
                    // every 40 steps, drawn from radius 180 to 190 and 1 thick.
                    double currentAngleCount = baseAngleCount / 5;
                    if ((i % baseAngleCount) % currentAngleCount == 0)
                    {
                        line.X1 = 200 - 180 * Math.Cos(i * (270 / angleCount) * (Math.PI / 180));
                        line.Y1 = 200 - 180 * Math.Sin(i * (270 / angleCount) * (Math.PI / 180));
                        line.Stroke = i / (Maximum - Minimum) >= 0.8 ?new SolidColorBrush(Colors.Red) : new SolidColorBrush(Colors.WhiteSmoke);
                        line.StrokeThickness = 1;
                    }
                }
                // Every step's line ends on radius 190, but steps that are neither major nor minor
                // keep a null Stroke and so draw nothing.
                line.X2 = 200 - 190 * Math.Cos(i * (270 / angleCount) * (Math.PI / 180));
                line.Y2 = 200 - 190 * Math.Sin(i * (270 / angleCount) * (Math.PI / 180));
                canvasPlate.Children.Add(line);

            }
        }

        private void DrawAngle()
        {
            double degreesPerUnit = 270 / (Maximum - Minimum);
            // The target is the scale angle minus 45, so Minimum maps to -45, and with the default
            // range DashValue 0 gives 1000 × 0.135 − 45 = 90. Only a To value is given, so each
            // 780 ms animation starts from the pointer's current angle and replaces any animation
            // still running.
            DoubleAnimation doubleAnimation = new DoubleAnimation(
                (DashValue - Minimum) * degreesPerUnit - 45
                , new Duration(TimeSpan.FromMilliseconds(780)));
            
            rtPointer.BeginAnimation(RotateTransform.AngleProperty, doubleAnimation);
            
            // Same 80% threshold as the scale, on the offset from Minimum over the span, so the
            // readout turns red where the ticks do.
            if ((DashValue - Minimum) / (Maximum - Minimum) >= 0.8)
            {
                DashBoardValueLabel.Foreground = new SolidColorBrush(Colors.Red);
            }
            else
            {
                DashBoardValueLabel.Foreground = new SolidColorBrush(Colors.WhiteSmoke);
            }
            // The readout shows one decimal place, so 123.456 appears as 123.5.
            DashBoardValueLabel.Content = DashValue.ToString("F1");
        }

        
    }
}
