/*
 * Walks along a CLineTrace as a moving position reaches each of its points. getTraceDir is called
 * repeatedly with the current position. When that position comes within distEps of the current
 * target point in the horizontal plane, the method advances nextTraceInd and returns the unit
 * direction toward the following point. lastTraceCheck records whether the most recent call
 * advanced.
 */
using UnityEngine;
using System;

[Serializable]
public class CLineTraceProcess {	
	public CLineTrace lineTrace;
	public int nextTraceInd;
	public object lastTraceCheck;
		
	public CLineTraceProcess() {
		nextTraceInd = 0;
		lineTrace = null;
		lastTraceCheck = false;
	}

	public virtual void setTrace(CLineTrace tr) {
		lineTrace = tr;
		nextTraceInd = 0;
		lastTraceCheck = false;
	}
	
	public virtual Vector3 getTraceDir(Vector3 pos, float distEps) {
		Vector3 traceDir;
		
		if(lineTrace == null) {
			lastTraceCheck = false;
			return Vector3.zero;
		}
		
		CLineTraceUnit unit = lineTrace.getTrace(nextTraceInd);	
		if(unit == null) {
			lastTraceCheck = false;
			return Vector3.zero;
		}
		
		unit.to.y = 0;
		pos.y = 0;

		float traceDist = Vector3.Distance(unit.to, pos);
		
		if(traceDist < distEps) {
			
			CLineTraceUnit unit1 = lineTrace.getTrace(nextTraceInd + 1);
			
			Vector3 newDir = new Vector3();
			if(unit1 != null)
			{
				unit1.to.y = 0;
				newDir = unit1.to - pos;
				newDir.y = 0;
				newDir.Normalize();
				// After Normalize the magnitude is either 1 or 0, so this only catches a next
				// point lying at the current position.
				if(newDir.magnitude <= 0.1f) {
					lastTraceCheck = false;
					return Vector3.zero;
				}
				
				// Before stepping onto the final segment, the new direction must be within 10
				// degrees of the trace's own direction for that segment, or no advance happens.
				if(lineTrace.isLastTrace(nextTraceInd + 1))
				{
					Vector3 dir = lineTrace.getTraceIndDir(nextTraceInd + 1);
					float a = Mathf.Rad2Deg * Mathf.Acos(Vector3.Dot(dir, newDir));
					if(!(Mathf.Abs(a) <= 10)) {
						lastTraceCheck = false;
						return Vector3.zero;
					}
				}
				
			} else {
				lastTraceCheck = false;
				return Vector3.zero;
			}

			nextTraceInd ++;
			lastTraceCheck = true;
			traceDir = newDir;
		} else {
			lastTraceCheck = false;
			traceDir = Vector3.zero;
		}

		return traceDir;
	}
}
