/*
 * Moon visibility contract: SetActive switches it, and IsVisible reads or sets whether it shows.
 */
namespace Planet.Controller.Environment
{
	public interface IMoonController
	{
		void SetActive(bool state);

		bool IsVisible { get; set; }
	}
}
