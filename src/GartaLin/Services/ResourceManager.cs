/*
 * Adds up the Count of every resource in the public list whose Type matches. Several entries of
 * one type add together, and a type with no entries gives 0.
 */
using System.Collections.Generic;
using uFrame.Kernel;

namespace GartaLin.Services
{
    public class ResourceManager : SystemServiceMonoBehavior
    {
        public List<Resource> resources = new List<Resource>();

        public int GetCount(Resource.eResourceType type)
        {
            int count = 0;
            for (int i = 0; i < resources.Count; i++)
            {
                if (resources[i].Type == type)
                {
                    count += resources[i].Count;
                }
            }
            return count;
        }
    }
}
