/*
 * Holds seven strings describing one record: the constructor sets all of them, and paired get and
 * set methods afterwards read or replace each one, with no checking or conversion of values.
 */
namespace App.Formatting {
    public class Record {
        /// <summary>
        /// The constructor sets every field, so a field is null only if null was passed in or later
        /// set.
        /// </summary>
        private string type;
    private string target;
    private string code;
    private string desc;
    private string expected;
    private string actual;
    private string location;
    /// <summary>
    /// Each value is read and written through a pair of overloaded methods with the same name, so
    /// callers call Type() and Type(x) rather than using property syntax.
    /// </summary>
    public string Type() {
        return type;
    }
    public void Type(string value) {
        type = value;
    }
    public string Target() {
        return target;
    }
    public void Target(string value) {
        target = value;
    }
    public string Code() {
        return code;
    }
    public void Code(string value) {
        code = value;
    }
    public string Desc() {
        return desc;
    }
    public void Desc(string value) {
        desc = value;
    }
    public string Expected() {
        return expected;
    }
    public void Expected(string value) {
        expected = value;
    }
    public string Actual() {
        return actual;
    }
    public void Actual(string value) {
        actual = value;
    }
    public string Location() {
        return location;
    }
    public void Location(string value) {
        location = value;
    }

    /// <summary>
    /// Expected, actual and location default to empty strings, so callers may pass just the first
    /// four values.
    /// </summary>
    public Record(string type, string target, string code, string desc, string expected = "", string actual = "", string location = "") {
// Each argument goes through its setter, so the setters are the single place the fields are
// written.
Type(type);
this.Target(target);
this.Code(code);
this.Desc(desc);
this.Expected(expected);
this.Actual(actual);
this.Location(location);
    }
  }
}
