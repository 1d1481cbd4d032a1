/*
 * Stand-in for Mono.Android (not served by any registry here): colours by view state.
 */
using System.Linq;

namespace Android.Content.Res
{
    /// <summary>
    /// The colour of a view for each set of states (pressed, enabled, …): the first set that the
    /// view's states match gives it; a negative attribute id means "not in that state".
    /// </summary>
    public class ColorStateList : Java.Lang.Object
    {
        #region Fields

        private readonly int[][] states;
        private readonly int[] colors;

        #endregion

        #region Constructors

        public ColorStateList(int[][] states, int[] colors)
        {
            this.states = states;
            this.colors = colors;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The list that gives <paramref name="color"/> in every state.
        /// </summary>
        public static ColorStateList ValueOf(Graphics.Color color) => new ColorStateList(new[] { new int[0] }, new int[] { color });

        /// <summary>
        /// The colour for the view states <paramref name="stateSet"/>, or <paramref name="defaultColor"/>.
        /// </summary>
        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            for (int i = 0; i < states.Length; i++)
                if (states[i].All(s => s > 0 ? stateSet.Contains(s) : !stateSet.Contains(-s)))
                    return colors[i];
            return defaultColor;
        }

        #endregion
    }
}
