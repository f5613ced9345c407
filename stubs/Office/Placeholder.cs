namespace Microsoft.Office.Interop.Word { public class Application {} }
namespace Microsoft.Office.Core { public interface IRibbonControl {} }
namespace Extensibility { public interface IDTExtensibility2 {} }
namespace stdole { public interface IPictureDisp {} }
