/*
 * Adds a public parameterless constructor to the generated settings class.
 */
namespace CallerClient.Properties
{
    internal sealed partial class Settings
    {

        public Settings()
        {
        }
    }
}
