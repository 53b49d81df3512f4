/*
 * Drives a looping progress value for a loading indicator: once the control is loaded, a key-frame
 * animation sweeps CurrentPositionPercentage from 0 to 1 and repeats every four seconds.
 * OffsetSeconds shifts every key time by the same amount, so several instances can run the same
 * sweep out of phase.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SampleBrowser.UserControls
{
    /// &lt;summary>
    /// Interaction logic for LoadingAnimationControl.xaml
    /// &lt;/summary>
    public partial class LoadingAnimationControl : UserControl
    {
        /// <summary>
        /// Animatable value in the 0 to 1 range; the animation, not callers, normally sets it after
        /// load.
        /// </summary>
        public static readonly DependencyProperty CurrentPositionPercentageProperty = DependencyProperty.Register("CurrentPositionPercentage", typeof(double), typeof(LoadingAnimationControl));
        double offsetSeconds = 0;

        public LoadingAnimationControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(LoadingAnimationControl_Loaded);
        }

        public double CurrentPositionPercentage
        {
            get { return (double)GetValue(CurrentPositionPercentageProperty); }
            set { SetValue(CurrentPositionPercentageProperty, value); }
        }

        void LoadingAnimationControl_Loaded(object sender, RoutedEventArgs e)
        {
            DoubleAnimationUsingKeyFrames doubleAnimation = new DoubleAnimationUsingKeyFrames();
            // With OffsetSeconds 0.5 the four key times become 0.5, 1.1, 2.1 and 2.9 seconds, the
            // cycle length still 4 seconds.
            doubleAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0 + OffsetSeconds))));
            doubleAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0.33, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.6 + OffsetSeconds))));
            doubleAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(0.66, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.6 + OffsetSeconds))));
            doubleAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.4 + OffsetSeconds))));
            // After the last key frame, the value stays at 1 until the 4-second cycle restarts at
            // 0.
            doubleAnimation.Duration = TimeSpan.FromSeconds(4);
            doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            this.BeginAnimation(LoadingAnimationControl.CurrentPositionPercentageProperty, doubleAnimation);
        }

        /// <summary>
        /// Read only when Loaded fires, so it must be set before then to change the animation.
        /// </summary>
        public double OffsetSeconds
        {
            get { return offsetSeconds; }
            set { offsetSeconds = value; }
        }
    }
}
