// Stand-in for the basic data structure interfaces of the product's shared assemblies: a forest is a
// set of trees whose nodes can be asked for their children.
using System.Collections.Generic;

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    public interface IForest<T>
    {
        IEnumerable<T> Children(T node);
    }
}
