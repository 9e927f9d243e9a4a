/*
 * Gives the partial DevTemplate class a public parameterless constructor that does nothing more.
 */
namespace LORRIRIA
{
    public partial class DevTemplate
    {
        public DevTemplate()
        {
        }
    }
}
