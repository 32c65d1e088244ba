/*
 * One lamp's name and tag as kept in the settings file.
 */
namespace FactoryControlX
{
    public class LightManage
    {
        public string Name { get; set; }
        public string LTag { get; set; }
    }
}
