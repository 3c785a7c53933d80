/*
 * Numbers the app's tabs, with zero meaning no tab.
 */
namespace Ashram.Bhajans.Models
{
	public enum Tabs {
		NONE = 0,
		BHAJANS = 1,
		ALBUMS = 2,
		AMRIT_KIRTAN = 3,
		BHAGWAD_GITA = 4,
		FAVOURITES = 5,
		ADD_BHAJAN = 6,
		SCAN_BHAJAN = 7,
		SYNC_BHAJANS = 8,
	}
}
