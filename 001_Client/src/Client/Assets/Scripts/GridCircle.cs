/*
 * Places the children of this object evenly around a circle in local space, about the X, Y or Z
 * axis, and lets a target transform turn the ring. The target's local position is read as distance
 * travelled along the circumference. Reposition lays the children out, then calls Init to reset
 * the rotation and the target. LateUpdate rotates the ring by each frame's target movement.
 * SetSnap rounds the target to the nearest child slot, and the next frame turns that change into
 * rotation.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Grid Circle")]
public class UIGridCircle : MonoBehaviour
{
	public bool repositionNow = false;
	public AxisType axisType = AxisType.X;

	public float size = 1f;
    public bool Inverse = false;
    public bool rotation = false;
	public bool hideInactive = true;
    private Vector3 _startPosition = Vector3.zero; // 처음 위치를 저장합니다. 각도연산을 빠르게 하기 위해
    public Vector3 startPosition { get { return _startPosition; } }
    private Vector3 toAngleLast = Vector3.zero;

	public enum AxisType
	{
        X,
        Y,
		Z
	}
	/// <summary>
	/// Number of children placed by the last Reposition. SetSnap returns early while it is 0.
	/// </summary>
	private int childCount = 0;
	/// <summary>
	/// 자신의 원주를 구한다.
	/// </summary>
	private float Circumference
	{
		get
		{
			return 2f * Mathf.PI * _startPosition.magnitude;
		}
	}
	public Transform toAngle; // 위치 측정 타겟
	public int index = 0;// 현재 인덱스
    

    void Start() 
	{
       
	}
	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}

		// 위치 측정 타겟이 지정되어 있을때만
		if (toAngle)
		{
            SetRotation();
		}
	}

	/// <summary>
	/// 그리드 재배치
	/// </summary>
	/// <returns>첫번째 위치값</returns>
	public Vector3 Reposition()
	{
		childCount = 0;
		Transform t = transform;
		for (int i = 0, imax = t.childCount; i < imax; ++i)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf || !hideInactive)
			{
				// 움직일 수 있는 차일드 갯수 측정
				++childCount;
			}
		}
		if (childCount == 0)
		{
            return _startPosition;
		}

        // 원형 그리드는 메시의 중앙을 기준으로 원이 만들어진다.
        // 따라서 원이 아닌 위치에서 배치를 하면 다른 메시가 겹치는 현상이 발생한다.
        // 이것을 해결하기위해 원주의 길이를 계산하여 각도를 가중치를 주어 크기를 조정한다.

        float deltaAngle = 360.0f / childCount;
        // The radius is the apothem of a regular polygon whose sides have length size, so items of
        // width size turned with rotation meet edge to edge. Example: 4 children with size 1 give
        // 90 degrees and a radius of 0.5; 6 children give 60 degrees and a radius of about 0.866.
        float scale = (size / 2.0f) / Mathf.Tan((deltaAngle / 2.0f) * Mathf.Deg2Rad);
        _startPosition = Vector3.zero;

        switch (axisType)
        {
            case AxisType.X:
                _startPosition = new Vector3(0, 0, -scale);
                break;
            case AxisType.Y:
                _startPosition = new Vector3(0, 0, -scale);
                break;
            case AxisType.Z:
                _startPosition = new Vector3(0, scale, 0);
                break;
        }

        // With Inverse the angle starts at 360 and steps backwards, so the children run the other
        // way round from the same first slot.
        float angle = (Inverse ? 360 : 0);
        deltaAngle = deltaAngle * (Inverse ? -1 : 1);
		for (int i = 0, imax = t.childCount; i < imax; ++i)
		{
			Transform child = t.GetChild(i);

			// 숨겨진 오브젝트 제외
			if (child.gameObject.activeSelf || !hideInactive)
			{
                Quaternion obAngle;

                switch (axisType)
                {
                    case AxisType.X:
                        obAngle = Quaternion.Euler(angle, 0, 0);
                        break;
                    case AxisType.Y:
                        obAngle = Quaternion.Euler(0, angle, 0);
                        break;
                    case AxisType.Z:
                        obAngle = Quaternion.Euler(0, 0, angle);
                        break;
                    default:
                        obAngle = Quaternion.identity;
                        break;
                }
			
				child.localPosition = UICommon.RotateAroundPivot(obAngle, _startPosition, Vector3.zero);
                if(rotation)
                {
                    child.localRotation = obAngle;
                }
			
                angle += deltaAngle;
			}
		}
		// Resets the ring so that the new layout starts at index 0.
		Init();

        return _startPosition;
	}

    void SetRotation()
    {
        // Only the change since the last frame is applied, so toAngleLast must be kept in step
        // when toAngle is reset, as Init does.
        Vector3 toAngleChange = toAngle.localPosition - toAngleLast;
        toAngleLast = toAngle.localPosition;

        float fAngle = 0f;
        switch (axisType)
        {
            case AxisType.X: fAngle = toAngleChange.y; break;
            case AxisType.Y: fAngle = toAngleChange.x; break;
            case AxisType.Z: return;
        }

        float radius = _startPosition.magnitude;
        if (radius != 0.0f && fAngle != 0.0f)
        {
            if (fAngle != 0)
            {
                // Arc length divided by radius gives radians. Example: moving the target 1 unit at
                // radius 0.5 turns the ring 2 radians, about 114.6 degrees.
                transform.Rotate(GetAxis(), (fAngle / radius * Mathf.Rad2Deg));
            }
        }
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Init()
    {
        index = 0;
        // Resets the world rotation rather than the local one. Zeroing the target and its last
        // position means no jump is applied on the next frame.
        transform.rotation = Quaternion.identity;
        if (toAngle)
        {
            toAngle.localPosition = toAngleLast = Vector3.zero;
        }
    }
    /// <summary>
    /// 가장 근접한 오브젝트를 선택 (index)
    /// </summary>
    public int SetSnap()
    {
        if (childCount == 0)
        {
            return 0;
        }

        int nIndex = 0;

        // 간격
        float deltaPosition = Circumference / (float)childCount;

        Vector3 toAngleResult = toAngle.localPosition;
        // % keeps the sign, so negative results get one circumference added, which keeps each
        // coordinate in [0, circumference).
        toAngleResult.x = toAngleResult.x % Circumference;
        toAngleResult.y = toAngleResult.y % Circumference;
        toAngleResult.z = toAngleResult.z % Circumference;

        if (toAngleResult.x < 0)
        {
            toAngleResult.x = toAngleResult.x + Circumference;
        }
        if (toAngleResult.y < 0)
        {
            toAngleResult.y = toAngleResult.y + Circumference;
        }
        if (toAngleResult.z < 0)
        {
            toAngleResult.z = toAngleResult.z + Circumference;
        }
        toAngle.localPosition = toAngleResult;

        switch (axisType)
        {
            case AxisType.X:
                // Rounds to the nearest slot. Example: 4 children at radius 0.5 give a
                // circumference of about 3.14 and a spacing of 0.785. y=1.0 gives (1.0+0.39)/0.785
                // = 1.77, which is slot 1; y=3.0 gives 4, which the overload turns into index 0.
                nIndex = (int)(((toAngle.localPosition.y) + deltaPosition * 0.5f) / deltaPosition);
                break;
            case AxisType.Y:
                nIndex = (int)(((toAngle.localPosition.x) + deltaPosition * 0.5f) / deltaPosition);
                break;
			case AxisType.Z:
				break;
        }
        return SetSnap(nIndex);
    }

    /// <summary>
    /// Moves the target onto slot nIndex. Because toAngleLast is left alone, the next LateUpdate
    /// rotates the ring by the difference. toAngle must be set whenever any child was placed.
    /// </summary>
    public int SetSnap(int nIndex)
    {
        if (childCount == 0)
        {
            return nIndex;
        }

        // 각도 설정
        Vector3 toAngleResult = toAngle.localPosition;
        float deltaPosition = Circumference / (float)childCount;

        switch (axisType)
        {
            case AxisType.X: toAngleResult.y = nIndex * deltaPosition; break;
            case AxisType.Y: toAngleResult.x = nIndex * deltaPosition; break;
			case AxisType.Z:
				break;
        }
        toAngle.localPosition = toAngleResult;

        // 넘버링
        index = nIndex % childCount;
        // The sign is kept by %, so -1 with 4 children becomes 3.
        index = index < 0 ? childCount + index : index;

        return index;
    }

    Vector3 GetAxis()
    {
        Vector3 axis = Vector3.zero;
        switch (axisType)
        {
            case AxisType.X: axis.x = 1.0f; break;
            case AxisType.Y: axis.y = 1.0f; break;
            case AxisType.Z: axis.z = 1.0f; break;
        }
        return axis;
    }
}
