using System.Collections.Generic;
using System.Linq;

public partial class MethodSelector {
    /// <summary>
    /// The methods offered, each target and method once.
    /// </summary>
    public readonly List<DelegateInfo> UniqueList;

    public MethodSelector(IEnumerable<DelegateInfo> methods) {
        UniqueList = methods.Distinct().ToList();
    }
}
