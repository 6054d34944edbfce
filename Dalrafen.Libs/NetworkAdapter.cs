/*
 * Gives the program one shared network adapter object. On first access Entity builds it, passing
 * the fixed device identifier string to the NetworkClass base constructor, and returns that
 * instance afterwards.
 */
using BradaTia.Net;

namespace Dalrafen.Libs
{
    /// <summary>
    /// 窒径硉
    /// </summary>
    public class NetworkAdapter:NetworkClass 
    {
        /// <summary>
        /// 窒径硉
        /// </summary>
        public static NetworkAdapter Entity
        {
            get
            {
                if (entity == null) entity = new NetworkAdapter();
                return entity;
            }
        }
        
        /// <summary>
        /// 盯欴窒径硉
        /// </summary>
        private NetworkAdapter()
            :base("PCI\\RTL81391")
        {

        }

        /// <summary>
        /// 璸腔窒径硉
        /// </summary>
        private static NetworkAdapter entity=null;
    
    }
}
