/*
 * Names the two ad formats the app tells apart: banner ads and fullscreen ads.
 */
namespace Planet.Ads
{
	public enum AdsTypes
	{
		Banner,
		Fullscreen
	}
}
