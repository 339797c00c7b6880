/*
 * Turns the object to face its camera around the vertical axis only. Start points it along world
 * +z from its own position. Each Update aims it at the camera's position moved to the object's own
 * height.
 */
using UnityEngine;

public class LookAtCameraYonly : MonoBehaviour {
	
	public Transform cameraTransform; // カメラのトランスフォーム
	private Transform myTransform;    // 自身のトランスフォーム
	
	void  Awake (){
		myTransform = transform;
	}
	
	void  Start (){
		// カメラの座標
		Vector3 cameraPosition = cameraTransform.position;
		// カメラへのベクトル
		Vector3 cameraVector = cameraPosition - myTransform.position;
		// x軸とz軸を無くす
		cameraPosition.x = 0;
		cameraVector.x = cameraVector.z = 0;
		Vector3 targetPos = myTransform.position;
		targetPos.z ++;
		myTransform.LookAt(targetPos);
	}
	
	void  Update (){
		// カメラの座標
		Vector3 cameraPosition = cameraTransform.position;
		// カメラへのベクトル
		Vector3 cameraVector = cameraPosition - myTransform.position;
		// x軸とz軸を無くす
		cameraPosition.x = 0;
		cameraVector.x = cameraVector.z = 0;
		Vector3 targetPos = cameraTransform.position;
		// Matching the heights keeps the look direction horizontal, so the object never tilts.
		targetPos.y = myTransform.position.y;
		myTransform.LookAt(targetPos);
	}
}
