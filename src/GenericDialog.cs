/// <summary>
/// The dialog the scene holds; it is all Dialog.
/// </summary>
public class GenericDialog : Dialog
{
}
