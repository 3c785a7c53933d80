/*
 * Scales a UI Text's font size or an Image's square size each frame from the pinch gesture's touch
 * delta, keeping each within its limits. Awake caches whichever of the two components the object
 * carries. Update passes the same delta to both resize steps, and a step whose component is
 * missing does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ashram.Bhajans.Utils
{
	public class PinchZoom : MonoBehaviour {

		Text text;
		Image image;

		float zoomRateText = 0.25f, zoomRateImage = 0.01f;

		int minTextSize = 30, maxTextSize = 75;
		float minImageScale = 1.0f, maxImageScale = 2.5f;

		void Awake() {
			text = GetComponent<Text> ();
			image = GetComponent<Image> ();

			if( image != null ) {
				// Turns the scale factors into widths: an image 100 wide gets limits of 100 and
				// 250.
				minImageScale *= image.rectTransform.sizeDelta.x;
				maxImageScale *= image.rectTransform.sizeDelta.x;
			}
		}

		// Update is called once per frame
		void Update () {

			float deltaMagnitudeDiff = Commons.Scripts.ZoomUtil.GetTouchDeltaMagnitude();

			ChangeZoom( deltaMagnitudeDiff );
		}

		void ChangeZoom( float deltaMagnitude ) {

			UpdateTextSize( deltaMagnitude );
			UpdateImageSize( deltaMagnitude );

		}

		void UpdateImageSize( float deltaMagnitude ) {

			if( image != null ) {
				float img_zoom_value = deltaMagnitude * this.zoomRateImage;

				float imgVal = image.rectTransform.sizeDelta.x * ( 1 + img_zoom_value );

				// A result at or below the minimum snaps to it; anything larger is capped at the
				// maximum.
				imgVal = imgVal > minImageScale ? Mathf.Min( imgVal, maxImageScale ) : minImageScale;
				image.rectTransform.sizeDelta = new Vector2( imgVal, imgVal );
			}
		}

		void UpdateTextSize( float deltaMagnitude ) {
			if( text != null ) {
				float txt_zoom_value = deltaMagnitude * this.zoomRateText;

				int size = (int)( text.fontSize + txt_zoom_value );
				text.fontSize = ( size > minTextSize ) ? Mathf.Min( size, maxTextSize ) : minTextSize;
			}
		}
	}
}
