namespace App.Formatting {
    /// <summary>
    /// Holds seven text values; the first four are set at construction and the last three default
    /// to empty text.
    /// </summary>
    public class Record {
        private string value1;
    private string value2;
    private string value3;
    private string value4;
    private string value5;
    private string value6;
    private string value7;
    /// <summary>
    /// Each value is read and written through a pair of overloaded methods with the same name, so
    /// callers call Value1() and Value1(x) rather than using property syntax.
    /// </summary>
    public string Value1() {
        return value1;
    }
    public void Value1(string value) {
        value1 = value;
    }
    public string Value2() {
        return value2;
    }
    public void Value2(string value) {
        value2 = value;
    }
    public string Value3() {
        return value3;
    }
    public void Value3(string value) {
        value3 = value;
    }
    public string Value4() {
        return value4;
    }
    public void Value4(string value) {
        value4 = value;
    }
    public string Value5() {
        return value5;
    }
    public void Value5(string value) {
        value5 = value;
    }
    public string Value6() {
        return value6;
    }
    public void Value6(string value) {
        value6 = value;
    }
    public string Value7() {
        return value7;
    }
    public void Value7(string value) {
        value7 = value;
    }

    /// <summary>
    /// Arguments are stored as given. Null is not rejected, so only omitted optional values are
    /// guaranteed to be empty.
    /// </summary>
    public Record(string first, string second, string third, string fourth, string fifth = "", string sixth = "", string seventh = "") {
Value1(first);
this.Value2(second);
this.Value3(third);
this.Value4(fourth);
this.Value5(fifth);
this.Value6(sixth);
this.Value7(seventh);
    }
  }
}
