using UnityEngine;

namespace Code.AMFMC_Code.AM320.General
{
    /// <summary>
    /// The aircraft's strobe lights.
    /// </summary>
    public class StrobeLightSystem : MonoBehaviour
    {
    }
}
