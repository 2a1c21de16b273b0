/*
 * Moves the object back and forth between two local positions. Lerp only approaches its target, so
 * the target switches once x is within 0.5 of an end, which is past 14.119 going right. reset
 * parks the object near the middle and disables the component, and OnEnable starts it heading
 * right again.
 */
using UnityEngine;

public class BowlScript : MonoBehaviour 
{
    public float speed = 0.5f;
    private Vector3 _leftVector;
    private Vector3 _rightVector;
    private Vector3 _currPos;
    private Transform _myTransform;

    private Vector3 _target;

    private void Awake()
    {
        _myTransform = GetComponent<Transform>();
        _rightVector = new Vector3(14.61893f, 3.0f, -11.57f);
        _leftVector = new Vector3(10.61893f, 3.0f, -11.57f);

    }
    
	void OnEnable () 
    {
        _currPos = _myTransform.localPosition;
        _target = _rightVector;
	}
	void Start () 
    {
	
	}
	void Update () 
    {
        _currPos = Vector3.Lerp(_currPos, _target, Time.deltaTime * speed);

        _myTransform.localPosition = _currPos;

        if (_currPos.x + 0.5f> _rightVector.x)
        {
            _target = _leftVector;
        }
        else if (_currPos.x - 0.5f < _leftVector.x)
        {
            _target = _rightVector;
        }
	}

    public void reset()
    {
        _myTransform.localPosition = new Vector3(12.61f, 3.0f, -11.58f);
        this.enabled = false;
    }
}
