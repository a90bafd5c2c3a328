/*
 * Adds an empty public constructor to the generated Settings class.
 */
namespace My {
	internal sealed partial class Settings {
		public Settings() {
		}
	}
}
