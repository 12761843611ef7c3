using UnityEngine;

namespace MeshCombineStudio
{
   /// <summary>
   /// Links a LODGroup to the MeshCombiner that handles its LODs.
   /// </summary>
   public class DisabledLODGroup : MonoBehaviour
   {
      [HideInInspector]
      public MeshCombiner meshCombiner; // The meshCombiner that handle those LODs

      // The LODGroup attached to the GO with MeshCombineChild comp
      public LODGroup lodGroup;
   }
}
