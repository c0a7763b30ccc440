/*
 * Static helpers with no shared state. They copy float arrays, pack Quaternion, Vector3 and Color
 * into float arrays in x,y,z,w and r,g,b,a order and back, change single axes of a Transform's
 * local position or scale, and pull tagged values out of a "#X:value" string. The overloads that
 * fill a caller's array return without writing when that array is null or too short, while the
 * converters back to Unity types read indices 0 to 2 or 0 to 3 without checks. FacebookMain uses
 * GetItemsFromStringData to split contact data.
 */
using UnityEngine;

public class LogicHelper {

    //데이타 복사
    public static float[] CopyToFloatArray(float[] fArray, int size)
    {
        // Returns null for a null source or a size of 0; otherwise returns a new array holding the
        // first size elements.
        if (fArray == null || size == 0)
            return null;

        float[] result = new float[size];
        for (int i = 0; i < size; i++)
        {
            result[i]	= fArray[i];
        }
        return result;
    }
    
    //데이타 복사
    public static void CopyToFloatArray(float[] sArray, float[] dArray, int size)
    {
        if (sArray == null || dArray == null || size == 0)
            return;
        
        // If either array is shorter than size, nothing is copied and dArray stays unchanged.
        if (sArray.Length < size || dArray.Length < size)
            return;
        
        for (int i = 0; i < size; i++)
        {
            dArray[i]	= sArray[i];
        }
        
    }    
    
    //float[]로 변경
    public static float[] ConvertToFloatArray(Quaternion q)
    {
        float[] result	= new float[4];
        result[0]		= q.x;
        result[1]		= q.y;
        result[2]		= q.z;
        result[3]		= q.w;
        
        return result;
    }
    
    //float[]로 변경
    public static void ConvertToFloatArray(Quaternion q, float[] fArray)
    {
        // A null array or one with fewer than 4 slots is left unwritten.
        if (fArray == null)
            return;
        
        if (fArray.Length < 4)
            return;
        
        fArray[0]	= q.x;
        fArray[1]	= q.y;
        fArray[2]	= q.z;
        fArray[3]	= q.w;
        
    }    
    
    //float[]로 변경
    public static float[] ConvertToFloatArray(Vector3 v3)
    {
        float[] result	= new float[3];
        result[0]		= v3.x;
        result[1]		= v3.y;
        result[2]		= v3.z;
        return result;
    }
    
    //float[]로 변경
    public static void ConvertToFloatArray(Vector3 v3, float[] fArray)
    {
        if (fArray == null)
            return;
        
        if (fArray.Length < 3)
            return;
        
        fArray[0]	= v3.x;
        fArray[1]	= v3.y;
        fArray[2]	= v3.z;
    }  
    
    //float[]로 변경
    public static float[] ConvertToFloatArray(Color col)
    {
        float[] result	= new float[4];
        result[0]		= col.r;
        result[1]		= col.g;
        result[2]		= col.b;
        result[3]		= col.a;
        return result;
    }
    
    //float[]로 변경
    public static void ConvertToFloatArray(Color col, float[] fArray)
    {
        if (fArray == null)
            return;
        
        if (fArray.Length < 4)
            return;
        
        fArray[0]	= col.r;
        fArray[1]	= col.g;
        fArray[2]	= col.b;
        fArray[3]	= col.a;
    }      
    
    public static Quaternion ConvertToQuaternion(float[] fArray)
    {
        // Reads the same order that ConvertToFloatArray(Quaternion) writes, so the two round-trip.
        return new Quaternion(fArray[0], fArray[1], fArray[2], fArray[3]);
    }
    
    public static Vector3 ConvertToVector3(float[] fArray)
    {
        return new Vector3(fArray[0], fArray[1], fArray[2]);
    }
    
    public static Color ConvertToColor(float[] fArray)
    {
        return new Color(fArray[0], fArray[1], fArray[2], fArray[3]);
    }    
    
    public static void SetXYtoLocalScale(Transform tm, float x, float y)
    {
        Vector3 v;
        
        // localScale yields a copy of the struct, so the value is read, changed and assigned back;
        // z keeps its current value.
        v   = tm.localScale;
        v.x = x;
        v.y = y;
        tm.localScale = v;
    }  
    
    public static void SetXYtoLocalPosition(Transform tm, float x, float y)
    {
        Vector3 v;
        
        v   = tm.localPosition;
        v.x = x;
        v.y = y;
        tm.localPosition = v;
    }     

    public static void SetXtoLocalPosition(Transform tm, float x )
    {
        Vector3 v;

        // Same read-modify-write on localPosition, changing only x.
        v   = tm.localPosition;
        v.x = x;        
        tm.localPosition = v;
    }

    public static void SetYtoLocalPosition(Transform tm, float y)
    {
        Vector3 v;
        
        v   = tm.localPosition;
        v.y = y;        
        tm.localPosition = v;
    }     

    public static void SetZtoLocalPosition(Transform tm, float z)
    {
        Vector3 v;
        
        v   = tm.localPosition;
        v.z = z;        
        tm.localPosition = v;
    }         

    //고속 처리 아이템 데이터 처리

    public  static string[] GetItemsFromStringData(char splitChar, string szData)
    {
        
        // Works in two passes. The first counts "#", splitChar, ":" markers to size the result;
        // the second copies each marker's characters up to the next '#'. A string of 3 characters
        // or fewer, or one with no marker, gives null.
        if (szData == null)
            return null;
            
        if (szData.Length <= 3)
            return null;
        
        int length          = 0;
        for(int i = 0; i < szData.Length; i++)
        {
            // A marker counts only if at least one character follows its colon, matching the check
            // in the second pass.
            if(szData[i] == '#' && (i+3) < szData.Length)
            {
                if(szData[i+1] == splitChar && szData[i+2]== ':')
                {
                    length++;
                }                
            }
        } 
        
        if (length == 0)
            return null;
        
        bool bStart     = false;
        bool bValue     = false;
        
        string[] result = new string[length];                   
        int count   = 0;
        result[count]   = string.Empty;
        
        
        
        // Example with 'N' and "#N:Kim#P:0101#N:Lee": the count pass finds 2 markers. Kim fills
        // slot 0, and the '#' before P advances to slot 1. The P marker leaves bStart false, so
        // 0101 is skipped, and Lee then fills slot 1, giving {Kim, Lee}.
        for(int i = 0; i < szData.Length; i++)
        {
            
            // A '#' closes the current value, but count advances only if that value is non-empty.
            // An empty value's slot is therefore reused by the next value, and the last slot stays
            // empty.
            if(szData[i]== '#')
            {
                bStart  = false;
                
                if(bValue == true && result[count].Length > 0)
                {   
                    count++;
                    if (count >= length)
                        break;
                    result[count]   = string.Empty;
                }
                bValue  = false;                
                
                
                if((i+3) < szData.Length)
                {
                    if(szData[i+1] == splitChar && szData[i+2] ==':')
                    {
                        bStart  = true;
                        
                    }
                }
                
            }                
            else if( szData[i]== ':' && i >= 2)
            {
                if(szData[i-2]== '#')
                {
                    if(bStart == true)    
                        bValue = true;
                }
                
            }
            else
            {
                if(bValue == true)
                {
                    result[count]   += szData[i];
                }
            }
            
        }
        
        
        return result;
        
    }    
    
}
