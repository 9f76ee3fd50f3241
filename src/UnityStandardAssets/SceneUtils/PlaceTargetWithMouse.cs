using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        // This script simply places whatever object it is attached to with the mouse 

        public GameObject setTargetOn;      // Receives a "SetTarget" message with the new position's transform
        public float surfaceOffset = 1.5f;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var pos = Camera.main.ScreenPointToRay(Input.mousePosition);

                RaycastHit hit;
				// Nothing moves when the click hits no collider.
				if(Physics.Raycast(pos, out hit))
                {
					// Lifts the object off the hit surface along its normal. For example, an
					// offset of 1.5 on flat ground puts it 1.5 units above the hit point.
					transform.position = hit.point + hit.normal*surfaceOffset;
                    if (setTargetOn != null)
                        setTargetOn.SendMessage("SetTarget", transform);
                }
            }
        }
    }
}
