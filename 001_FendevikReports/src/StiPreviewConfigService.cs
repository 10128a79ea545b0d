/*
 * An empty internal class whose only member is a parameterless constructor.
 */
namespace Fendevik.Reports {
	internal class StiPreviewConfigService {
		public StiPreviewConfigService() {
		}
	}
}
