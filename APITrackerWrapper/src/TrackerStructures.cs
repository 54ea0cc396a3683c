using System.Runtime.InteropServices;

namespace APITrackerWrapper
{
	/** @struct D_VECTOR2
	* @ingroup DataTypes
	* @brief A Vector2 in double precision
	**/
	[StructLayout(LayoutKind.Sequential)]
	public struct D_VECTOR2
	{
		public double x;							
		public double y;							
	};

	/** @struct F_VECTOR2
	* @ingroup DataTypes
	* @brief A Vector2 in float
	**/
	[StructLayout(LayoutKind.Sequential)]
	public struct F_VECTOR2
	{
		public float x;							
		public float y;							
	}

	/** @struct D_VECTOR3
	* @ingroup DataTypes
	* @brief A vector3 in double precision
	**/
	[StructLayout(LayoutKind.Sequential)]
	public struct D_VECTOR3
	{
		public double x;							
		public double y;							
		public double z;							
	};

	/** @struct F_VECTOR3
	* @ingroup DataTypes
	* @brief A vector3 in float precision
	**/
	[StructLayout(LayoutKind.Sequential)]
	public struct F_VECTOR3
	{
		public float x;							
		public float y;							
		public float z;							
	};

	/** @struct D_VECTOR4
	* @ingroup DataTypes
	* @brief double vector4
	**/
	[StructLayout(LayoutKind.Sequential)]
	public struct D_VECTOR4
	{
		public double x;							
		public double y;							
		public double z;							
		public double w;							
	};

	/** @struct F_VECTOR4
	* @ingroup DataTypes
	* @brief float vector 4
	**/
	[StructLayout(LayoutKind.Sequential)]
	public struct F_VECTOR4
	{
		public float x;							
		public float y;							
		public float z;							
		public float w;							
	};

	/** @struct D_VECTOR6 Internal use only
	* @ingroup DataTypes
	* @brief For internal use only
	**/
	[StructLayout(LayoutKind.Sequential)]
	public struct D_VECTOR6
	{
		public double x;							
		public double y;							
		public double z;							
		public double pitch;						
		public double roll;						    
		public double yaw;							
	};

	/** @struct D_VECTOR8 Internal use only
	* @ingroup DataTypes
	* @brief for internal use only
	**/
	[StructLayout(LayoutKind.Sequential)]
	public struct D_VECTOR8
	{
		public double x;							//!< x
		public double y;							//!< y
		public double z;							//!< z
		public double a;							//!< a
		public double b;							//!< b
		public double c;							//!< c
		public uint TCKTS;							//!< TCKTS
		public uint IPTS;						    //!< IPTS	
	};

	// SDK diagnostic functions

	/** @struct ENC_VECTOR 
	* @ingroup RETicle
	* @brief holds the sine and cosine reticle values 
	*/
	[StructLayout(LayoutKind.Sequential)]
	public struct ENC_VECTOR
	{
		public byte ElR1Sine;						//!< Elevation Reticle 1 Sine value
		public byte ElR1Cos;						//!< Elevation Reticle 1 Cosine value
		public byte ElR2Sine;						//!< Elevation Reticle 2 Sine value
		public byte ElR2Cos;						//!< Elevation Reticle 2 Cosine value
		public byte AzR1Sine;						//!< Azimuth Reticle 1 Sine value
		public byte AzR1Cos;						//!< Azimuth Reticle 1 Cosine value
		public byte AzR2Sine;						//!< Azimuth Reticle 2 Sine value
		public byte AzR2Cos;						//!< Azimuth Reticle 2 Cosine value
		public float ELDiff;						//!< Elevation Angular difference
		public float AZDiff;						//!< Azimuth Angular difference
	}

	/** @struct DUAL_LEVEL 
	* @ingroup Level
	* @brief represents x and y axis tilt values 
	*/
	[StructLayout(LayoutKind.Sequential)]
	public struct DUAL_LEVEL
	{
		public float level_x;						//!< Represents Level X 
		public float level_y;						//!< Represents Level Y  axis
	}

	/** @struct F_PHOTO4* Internal use only
	 *	@ingroup Diagnostic
	 *	@brief Returns intensity and depth information
	 */
	[StructLayout(LayoutKind.Sequential)]
	public struct F_PHOTO4
	{
		public float Intensity_x;
		public float Intensity_y;
		public float Distance_x;
		public float Distance_y;
	}
}
