using System.Windows.Forms;

namespace App.Formatting
{
    /// <summary>
    /// An id, title and value as separate strings. The display text shows only Title and
    /// Value.
    /// </summary>
    public class NumberingPattern
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Value { get; set; }
        
        public override string ToString()
        {
            // This string is what a ListBox or ComboBox shows when the object is added as an item.
            return string.Format("{0}  —  (Cấu trúc: {1})", Title, Value);
        }
    }
}
