/*
 * The clipboard: text and typed data.
 */
namespace ObvaVex.Components.Services
{
    public interface IClipboardService
    {
        string GetText();
        void SetText(string text);
        /// <summary>
        /// The class constraint restricts T to reference types, here as in SetData and
        /// ContainsData.
        /// </summary>
        T GetData<T>() where T : class;
        void SetData<T>(T data) where T : class;
        bool ContainsData<T>() where T : class;
        void Clear();
    }
}
