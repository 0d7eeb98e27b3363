/// <summary>
/// Anything the back button can close. EscapeButtonHandler calls the most recently registered one.
/// </summary>
public interface IEscapeBackable
{
	void EscapeButtonAction();
}
