/*
 * A named value that an HTTP backend reads and writes (a tag, a metric...).
 */
using ObvaVex.Components.Entities;

namespace Applica.Http
{
    /// <summary>
    /// Named value of an HTTP backend; raises PropertyChanged when its value changes
    /// </summary>
    public class HttpSection : NotificableEntity
    {
        #region Fields / Attributes

        private object value;

        #endregion

        #region Constructors

        public HttpSection(string name) => Name = name;

        #endregion

        #region Getter / Setters

        public string Name { get; }

        public object Value
        {
            get => value;
            set => SetProperty(ref this.value, value);
        }

        #endregion
    }
}
