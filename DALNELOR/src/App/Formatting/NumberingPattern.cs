using System.Windows.Forms;

namespace App.Formatting
{
    /// <summary>
    /// A prefix, number and suffix as separate strings. The display text shows only Number and
    /// Suffix.
    /// </summary>
    public class NumberingPattern
    {
        public string Prefix { get; set; }
        public string Number { get; set; }
        public string Suffix { get; set; }
        
        public override string ToString()
        {
            // This string is what a ListBox or ComboBox shows when the object is added as an item.
            return string.Format("{0}  —  (Cấu trúc: {1})", Number, Suffix);
        }
    }
}
