/*
 * Stand-in for Lottie.Forms' AnimationView (not served by any registry here): a view that loads a
 * Lottie animation file (through the platform part, AnimationViewRenderer) and plays it: while it
 * plays, its progress runs from 0 to 1 over the animation's frames at its frame rate, again and
 * again when it loops. Drawing the frames is the platform's.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Lottie.Forms
{
    /// <summary>
    /// Plays a Lottie animation.
    /// </summary>
    public class AnimationView : View
    {
        #region Fields

        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView), null,
            propertyChanged: (view, oldValue, newValue) => ((AnimationView)view).Load());

        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), false,
            propertyChanged: (view, oldValue, newValue) => ((AnimationView)view).Start());

        public static readonly BindableProperty LoopProperty = BindableProperty.Create(nameof(Loop), typeof(bool), typeof(AnimationView), false);

        public static readonly BindableProperty IsPlayingProperty = BindableProperty.Create(nameof(IsPlaying), typeof(bool), typeof(AnimationView), false,
            propertyChanged: (view, oldValue, newValue) => ((AnimationView)view).Play());

        private TimeSpan duration;
        private double progress;
        private bool running;

        #endregion

        #region Properties

        /// <summary>
        /// Opens an animation file by name; set by the platform part (null: no file can be opened).
        /// </summary>
        internal static Func<string, Stream> OpenFile { get; set; }

        /// <summary>
        /// The name of the animation file.
        /// </summary>
        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        /// <summary>
        /// Whether the animation starts playing once loaded.
        /// </summary>
        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        /// <summary>
        /// Whether the animation starts again when it ends.
        /// </summary>
        public bool Loop
        {
            get => (bool)GetValue(LoopProperty);
            set => SetValue(LoopProperty, value);
        }

        /// <summary>
        /// Whether the animation plays; false again once an animation that does not loop has ended.
        /// </summary>
        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }

        /// <summary>
        /// How far the animation has played, from 0 to 1.
        /// </summary>
        public double Progress
        {
            get => progress;
            private set
            {
                progress = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the length of the animation from its file: frames ip to op at fr frames a second.
        /// </summary>
        private void Load()
        {
            duration = TimeSpan.Zero;
            Progress = 0;
            using (var stream = Animation == null ? null : OpenFile?.Invoke(Animation))
            {
                if (stream == null)
                    return;
                var composition = JObject.Load(new JsonTextReader(new StreamReader(stream)));
                duration = TimeSpan.FromSeconds(((double)composition["op"] - (double)composition["ip"]) / (double)composition["fr"]);
            }
            Start();
        }

        /// <summary>
        /// Plays a loaded animation that plays by itself, or that was asked to play before it was loaded.
        /// </summary>
        private void Start()
        {
            if (AutoPlay && duration > TimeSpan.Zero)
                IsPlaying = true;
            Play();
        }

        private void Play()
        {
            if (duration <= TimeSpan.Zero || running || !IsPlaying)
                return;
            running = true;
            var start = DateTime.UtcNow - TimeSpan.FromTicks((long)(Progress < 1 ? Progress * duration.Ticks : 0));
            Device.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                double done = (DateTime.UtcNow - start).Ticks / (double)duration.Ticks;
                if (done >= 1 && Loop)
                {
                    start = DateTime.UtcNow;
                    done = 0;
                }
                Progress = Math.Min(done, 1);
                running = IsPlaying && done < 1;
                if (!running)
                    IsPlaying = false;
                return running;
            });
        }

        #endregion
    }
}
