// Stand-in for the remote-config plugin (MIVEFEN.ProjectPluginParameters.ParameterManager): no
// parameters are served here, so every key reads as null.
namespace MIVEFEN.ProjectPluginParameters
{
	public class ParameterManager
	{
		private static readonly ParameterManager instance = new ParameterManager();

		public static ParameterManager Instance
		{
			get { return instance; }
		}

		public string Get(string key)
		{
			return null;
		}
	}
}
