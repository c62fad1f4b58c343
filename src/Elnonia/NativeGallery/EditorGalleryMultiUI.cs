/*
 * Drives a multi-select gallery dialog built from child objects whose names start with
 * "Container", each holding an "Image" RawImage and a "Selected" marker. OpenGallery stores the
 * two callbacks and activates the dialog, whose OnEnable clears every marker and the selection
 * list. Clicks toggle items in and out of selectedItems. Submit passes each selected texture with
 * its position in that list, then reports done and hides the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Elnonia.NativeGallery
{
    public class EditorGalleryMultiUI : MonoBehaviour
    {
        System.Func<Texture2D, int, bool , string, bool> onTextureCallback;
        Action<bool, bool , string> onDoneCallback;

        public List<GameObject> selectedItems;

        public GameObject dialog;
        
        void OnEnable()
        {
            for (int i = 0; i < dialog.transform.childCount; i++)
            {
                Transform child = dialog.transform.GetChild(i);
                if(child.name.StartsWith("Container"))
                {
                    child.transform.FindChild("Selected").gameObject.SetActive(false);
                    Transform newTransform = child.transform.FindChild("Image");
                    // Deactivating and reactivating the Image object makes Unity run its
                    // components' OnDisable and OnEnable again; Update repeats this every frame.
                    newTransform.gameObject.SetActive(false);
                    newTransform.gameObject.SetActive(true);
                }
            }
            selectedItems.Clear();
        }

        void Update()
        {
            for (int i = 0; i < dialog.transform.childCount; i++)
            {
                Transform child = dialog.transform.GetChild(i);
                if (child.name.StartsWith("Container"))
                {
                    Transform newTransform = child.transform.FindChild("Image");
                    newTransform.gameObject.SetActive(false);
                    newTransform.gameObject.SetActive(true);
                }
            }
        }

        public void OnSubmitButtonClicked()
        {
            Debug.Log("On submit button clicked");

            // Indexes follow selection order. A false return from onTextureCallback stops further
            // textures, but the done callback below still reports success.
            int i = 0;
            foreach (GameObject go in selectedItems)
            {
                RawImage image = go.transform.FindChild("Image").GetComponent<RawImage>();
                if(!onTextureCallback(image.texture as Texture2D, i, true, string.Empty))
                {
                    break;
                }
                i += 1;
            }

            onDoneCallback(true, false, string.Empty);
            gameObject.SetActive(false);
        }

        public void OpenGallery(int maxImagesToPick, Func<Texture2D, int, bool, string, bool> onTextureCallback, Action<bool, bool, string> onDoneCallback)
        {
            this.onTextureCallback = onTextureCallback;
            this.onDoneCallback = onDoneCallback;

            // Activation triggers OnEnable only if the object was inactive, so the selection is
            // reset only in that case.
            gameObject.SetActive(true);
        }

        public void OnGalleryItemClicked(GameObject go)
        {
            RawImage image = go.transform.FindChild("Image").GetComponent<RawImage>();
            Transform selected = go.transform.FindChild("Selected");
            image.gameObject.SetActive(false);
            image.gameObject.SetActive(true);
                    
            // The marker's new active state decides membership, and the Contains checks keep
            // selectedItems free of duplicates.
            selected.gameObject.SetActive(!selected.gameObject.activeSelf);

            if (selected.gameObject.activeSelf)
            {
                if (!selectedItems.Contains(go.gameObject))
                {
                    selectedItems.Add(go.gameObject);
                }
            }
            else
            {
                if (selectedItems.Contains(go.gameObject))
                {
                    selectedItems.Remove(go.gameObject);
                }
            }
        }
    }
}
