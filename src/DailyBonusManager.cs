/*
 * Shows a daily bonus message that slides from basePosition to destinyPosition, waits there for
 * stayDuration, then slides back and is hidden. Each stage starts from the onFinished of the one
 * before it, replacing moveTween each time.
 */
using UnityEngine;

public class DailyBonusManager : MonoBehaviour
{
	#region Declarations
	public GameObject messageGameObject;
	public Transform basePosition;
	public Transform destinyPosition;
	public float tweenDuration;
	public float stayDuration;
	private KTweenNodule moveTween;
	#endregion
	#region Methods
	public void CreateDailyBonusMessage()
	{
		messageGameObject.SetActive(true);

		moveTween = KTween.Vector3To(basePosition.position, destinyPosition.position, tweenDuration, KTweenEase.LINEAR, delegate(Vector3 obj) {
			messageGameObject.transform.position = obj;			
		});

		moveTween.onFinished += delegate() {
			// A tween whose start and end are the same point moves nothing; it only times the
			// pause before the return slide.
			moveTween = KTween.Vector3To(destinyPosition.position, destinyPosition.position, stayDuration, KTweenEase.LINEAR, delegate(Vector3 obj) {

			});

			moveTween.onFinished += delegate() {
				moveTween = KTween.Vector3To(destinyPosition.position, basePosition.position, tweenDuration, KTweenEase.LINEAR, delegate(Vector3 obj) {
					messageGameObject.transform.position = obj;			
				});

				moveTween.onFinished += delegate() {
					messageGameObject.SetActive(false);
				};
			};
		};
	}
	#endregion
}
