// 집(저택) 카메라 줌 단계: CameraController.HouseZoom 의 0~3
public enum eHouseZoomState
{
	ZoomInDeep = 0,
	ZoomIn = 1,
	Normal = 2,
	ZoomOut = 3,
}
