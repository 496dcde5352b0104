/*
 * Mirrors one local stat component on the same object into cloud storage through NoCloudInterface.
 * Awake picks the stat type. Start builds an observer key from the stat keys and calls
 * GetCloudStat, which loads the cloud value into the stat, starts observing cloud changes and
 * hooks the stat's save event. Cloud changes flow back through OnCloudChanged; local saves flow
 * out through the type's save handler, filtered by mUpdateConditions. Bools are saved as the ints
 * 1 and 0.
 */
using UnityEngine;
using System.Collections;


[AddComponentMenu("Prisavio/Cloud/NoCloudStat")]
public class NoCloudStat : MonoBehaviour {
	private enum StatType{
		kString,
		kInt,
		kFloat,
		kBool,
		kNone
	}

	public enum UpdateConditions{
		kAlwaysUpdate,
		kGreaterThan,
		kLessThan,
		kTrue,
		kFalse
	}

	/// <summary>
	/// Which local saves are pushed: every one, only larger or smaller values, or only true or
	/// false bools; combinations a handler does not test push nothing.
	/// </summary>
	public UpdateConditions mUpdateConditions;
	
	private NoStatString mStringStat;
	private NoStatFloat mFloatStat;
	private NoStatInt mIntStat;
	private NoStatBool mBoolStat;
	
	private StatType mType;
	private string mCloudKey;

	#region Initialize

	private void Awake(){
		
		this.mStringStat = this.gameObject.GetComponent<NoStatString>();

		this.mFloatStat = this.gameObject.GetComponent<NoStatFloat>();

		this.mIntStat = this.gameObject.GetComponent<NoStatInt>();

		this.mBoolStat = this.gameObject.GetComponent<NoStatBool>();
		
		this.mType=StatType.kNone;
		
		// If several stat components are present the later checks win, so bool beats int, int
		// beats float and float beats string.
		if(this.mStringStat!=null) this.mType=StatType.kString;
		if(this.mFloatStat!=null) this.mType=StatType.kFloat;
		if(this.mIntStat!=null) this.mType=StatType.kInt;
		if(this.mBoolStat!=null) this.mType=StatType.kBool;
		
	}

	private void Start(){
		
		// Wraps each present stat key in equals signs, e.g. one stat keyed score gives =score=.
		this.mCloudKey = "=";
		
		if(this.mStringStat!=null) this.mCloudKey += this.mStringStat.mKey+"=";
		if(this.mFloatStat!=null) this.mCloudKey += this.mFloatStat.mKey+"=";
		if(this.mIntStat!=null) this.mCloudKey += this.mIntStat.mKey+"=";
		if(this.mBoolStat!=null) this.mCloudKey += this.mBoolStat.mKey+"=";

		this.GetCloudStat();

	}
	#endregion

	#region Helper

	private void GetCloudStat(){
		
		// No stat component means no load, observer or save hook.
		if(this.mType==StatType.kNone) return;
		
		switch(this.mType){
		case StatType.kString:{

			ArrayList lValues =	NoCloudInterface.GetStats(this.mStringStat.mKey);
			
			// The cloud value is applied only when the first entry has the stat's own type;
			// otherwise the local value stays.
			if(lValues!=null){
				if(lValues.Count>0){
					if(lValues[0] is string){
						this.mStringStat.SetStat((string)lValues[0]);
					}
				}
			}
			
			NoCloudInterface.HandleStatChange += this.OnCloudChanged;
			NoCloudInterface.AddObserver(this.mCloudKey);
			
			this.mStringStat.HandleSaveStat += this.OnStringStatSave;
		}
			break;
		case StatType.kInt:{

			ArrayList lValues =	NoCloudInterface.GetStats(this.mIntStat.mKey);
			
			if(lValues!=null){
				if(lValues.Count>0){
					if(lValues[0] is int){
						this.mIntStat.SetStat((int)lValues[0]);
					}
				}
			}
			
			NoCloudInterface.HandleStatChange += this.OnCloudChanged;
			NoCloudInterface.AddObserver(this.mCloudKey);
			
			this.mIntStat.HandleSaveStat += this.OnIntStatSave;
		}
			break;
		case StatType.kFloat:{

			ArrayList lValues =	NoCloudInterface.GetStats(this.mFloatStat.mKey);
			
			if(lValues!=null){
				if(lValues.Count>0){
					if(lValues[0] is float){
						this.mFloatStat.SetStat((float)lValues[0]);
					}
				}
			}
			
			NoCloudInterface.HandleStatChange += this.OnCloudChanged;
			NoCloudInterface.AddObserver(this.mCloudKey);
			
			this.mFloatStat.HandleSaveStat += this.OnFloatStatSave;
		}
			break;
		case StatType.kBool:{

			ArrayList lValues =	NoCloudInterface.GetStats(this.mBoolStat.mKey);
			
			if(lValues!=null){
				if(lValues.Count>0){
					bool lIsSuccess=false;
					
					// Bools are read as ints whatever the stored type, e.g. "1" gives true and "0"
					// false; a value that fails to parse leaves the stat alone.
					int lInt = NoXML.ToInt(lValues[0].ToString(),out lIsSuccess); 

					NoDebug.Log ("the bool stat string:"+lValues[0] +" w/ int of "+lInt);
					if(lIsSuccess){
						this.mBoolStat.SetStat(lInt>0);	
					}					
				}
			}
			
			NoCloudInterface.HandleStatChange += this.OnCloudChanged;
			NoCloudInterface.AddObserver(this.mCloudKey);
			
			this.mBoolStat.HandleSaveStat += this.OnBoolStatSave;
		}
			break;

			
		}
	
	}

	/// <summary>
	/// Does not check which key changed; it applies the first entry of any change it receives and
	/// ignores an empty list.
	/// </summary>
	private void OnCloudChanged(ArrayList obj){
		if(obj.Count<=0) return;
		
		switch(this.mType){
		case StatType.kString:{
			if(obj[0] is string)
				this.mStringStat.SetStat((string)obj[0]);
		}
			break;
		case StatType.kInt:{
			if(obj[0] is int)
				this.mIntStat.SetStat((int)obj[0]);
		}
			break;
		case StatType.kFloat:{
			if(obj[0] is float)
				this.mFloatStat.SetStat((float)obj[0]);
		}
			break;
		case StatType.kBool:{
			bool lIsSuccess=false;
			int lInt = NoXML.ToInt(obj[0].ToString(),out lIsSuccess); 
			this.mBoolStat.SetStat(lInt>0);
		}
			break;

			
		}
		
		NoDebug.Log("NoCloudStat OnCloudChanged");
		
	}



	#endregion
	#region Events

	private void OnDestroy(){
		NoCloudInterface.RemoveObserver(this.mCloudKey);
		NoCloudInterface.HandleStatChange -= this.OnCloudChanged;
	}
	
	private void OnStringStatSave(string inString){
		if(this.mUpdateConditions==UpdateConditions.kAlwaysUpdate){
			NoCloudInterface.SaveString(this.mStringStat.mKey,inString);
			return;
		}
		
		if(this.mUpdateConditions==UpdateConditions.kGreaterThan){
			// For strings, greater means longer: a save is pushed only when the new string has
			// more characters than the one Get returns.
			if(inString.Length>this.mStringStat.Get().Length){
				NoCloudInterface.SaveString(this.mStringStat.mKey,inString);
			}
		}
	}

	private void OnFloatStatSave(float inFloat){
		if(this.mUpdateConditions==UpdateConditions.kAlwaysUpdate){
			NoCloudInterface.SaveFloat(this.mFloatStat.mKey,inFloat);
			return;
		}
		
		if(this.mUpdateConditions==UpdateConditions.kGreaterThan){
			// Pushed only when the saved value exceeds what Get returns at the moment the save
			// event fires.
			if(inFloat>this.mFloatStat.Get()){
				NoCloudInterface.SaveFloat(this.mFloatStat.mKey,inFloat);
			}
		}
		
		if(this.mUpdateConditions==UpdateConditions.kLessThan){
			if(inFloat<this.mFloatStat.Get()){
				NoCloudInterface.SaveFloat(this.mFloatStat.mKey,inFloat);
			}
		}
	}

	private void OnIntStatSave(int inInt){
		if(this.mUpdateConditions==UpdateConditions.kAlwaysUpdate){
			NoCloudInterface.SaveInt(this.mIntStat.mKey,inInt);
			return;
		}
		
		if(this.mUpdateConditions==UpdateConditions.kGreaterThan){
			if(inInt>this.mIntStat.Get()){
				NoCloudInterface.SaveInt(this.mIntStat.mKey,inInt);
			}
		}
		
		if(this.mUpdateConditions==UpdateConditions.kLessThan){
			if(inInt<this.mIntStat.Get()){
				NoCloudInterface.SaveInt(this.mIntStat.mKey,inInt);
			}
		}
	}

	private void OnBoolStatSave(bool inBool){
		if(this.mUpdateConditions==UpdateConditions.kAlwaysUpdate){
			// kAlwaysUpdate stores bools as 1 or 0 so the int parse on load can read them back.
			if(inBool) NoCloudInterface.SaveInt(this.mBoolStat.mKey,1);
			else NoCloudInterface.SaveInt(this.mBoolStat.mKey,0);

			return;
		}
		
		// kTrue pushes only true and kFalse only false, so such a stat never sends the opposite
		// value.
		if(this.mUpdateConditions==UpdateConditions.kTrue & inBool){
			NoCloudInterface.SaveInt(mBoolStat.mKey,1);
		}
		
		if(this.mUpdateConditions==UpdateConditions.kFalse && !inBool){
			NoCloudInterface.SaveInt(mBoolStat.mKey,0);
		}

	}

	
	#endregion
}
