namespace DalviVia.CE.Windows.Forms
{
    /// <summary>
    /// The base of the program's forms.
    /// </summary>
    public class Form : System.Windows.Forms.Form
    {
    }
}
