/*
 * Holds application-wide settings and account data in memory: credentials and device details,
 * trial counters, imagery map state, plugin position, and conversion and clothing choices. Only
 * PrAutoUpdate writes to the registry, under keyName in the current user's hive, each time it is
 * set; every other property just stores its value. ScrambleUserName and HashPassword pass the
 * stored email and password to MmUrlUtils helpers and return the result.
 */
using System;
using OpenNETCF ;
using OpenNETCF.Win32 ;
using FenroFen.Utils;

namespace BriroLixLogic.Entities
{
	public class GlobalEntity
	{
		
		/// Defines the registry Sub Tree
		private	const string		keyName = @"Software\FenroFen\WorldMate";

		private int		mNkey;		
		private string		mAgent;
		private string		mUserEmail;
		/// <summary>
		/// HashPassword works from this field on every call; nothing here keeps the hashed form.
		/// </summary>
		private string		mUserPassword;
		private string		mActivationCode;
		private string		mDeviceId;
		private string		mCLtoken;
		
		/// <summary>
		/// Default DateTime until set. This class never compares it with the current date.
		/// </summary>
		private DateTime	mTrialEndDate;
		/// <summary>
		/// Only stored here; nothing in this class increments the trial and use counters.
		/// </summary>
		private int			mTrialEndUsedNumber;
		private int			mApplicationNumOfUses;
		
		private bool		mShowExtendTrialMenu;
		/// <summary>
		/// The only field whose setter also writes to the registry.
		/// </summary>
		private int			mAutoUpdate;
		private string		mAutoWeatherDownload;
		
		// Client settings

		private string		mDataUnits;

		// imagery 

		private string mImageryCountry;
		private string mImageryState;
		private string mImageryMapName; 
		/// <summary>
		/// Default DateTime until set.
		/// </summary>
		private DateTime mImageryLastUpdateDate;
		private string mImageryMapType;
		private bool mImageryFirstZoom;
		private bool mImageryFirstIn;
		private bool mImageryIsAnimated;
		/// <summary>
		/// Plain integers set by callers; no range is checked here.
		/// </summary>
		private int mImageryMapX;
		private int mImageryMapY;

		// Plugin Start Positions
		private int mPluginPosition;

		// Conversion Categories
		private string mConversionType;
		/// <summary>
		/// Read and written through PrComboFromIndex and PrComboToIndex. Both start at 0 and are
		/// not checked against any list.
		/// </summary>
		private int mFromIndex;
		private int mToIndex;

		// Clothing Categories
		private string mClothingType;
		/// <summary>
		/// Read and written through PrComboClothingIndex; starts at 0.
		/// </summary>
		private int mClothinComboIndex;

		

		public int PrImageryMapY
		{
			get { return mImageryMapY; }
			set { mImageryMapY = value; }
		}

		public int PrImageryMapX
		{
			get { return mImageryMapX; }
			set { mImageryMapX = value; }
		}
	
		public string PrDataUnits 
		{ 
			get {return mDataUnits;}
			set {mDataUnits=value;}
		}

		public string PrAutoWeatherDownload 
		{ 
			get {return mAutoWeatherDownload;}
			set {mAutoWeatherDownload=value;}
		}
		
	
		/// <summary>
		/// Each set stores the value in the field first, then writes it as "AutoUpdate" in the
		/// registry and closes the key. If a registry call throws, the field has already changed.
		/// The getter only returns the field and never reads the registry back.
		/// </summary>
		public int PrAutoUpdate
		{
			get { return mAutoUpdate; }
			set { 
				mAutoUpdate = value;
				// CreateSubKey opens the key if it exists and creates it otherwise, so repeated
				// sets overwrite the same value.
				RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName);
                key.SetValue("AutoUpdate", mAutoUpdate);
                key.Close();
			}
		}

		public int PrPluginPosition
		{
			get {return mPluginPosition;}
			set {mPluginPosition=value;}
		}

		#region info stored in registry

		
		public int PrNkey
		{
			get { return mNkey; }
			set { mNkey = value; }
		}
			
		public string PrAgent
		{
			get { return mAgent ; }
			set { mAgent = value ; }
		}

		/// <summary>
		/// Hands the email field to the helper as it stands, which is null if it was never set.
		/// </summary>
		public string ScrambleUserName()
		{
			return FenroFen.Utils.MmUrlUtils.ScrambleUsername(mUserEmail);
		}

		public string PrUserEmail
		{
			get { return mUserEmail ; }
			set { mUserEmail = value ; }
		}
	
		/// <summary>
		/// Hashes the current password field on each call, which is null if it was never set.
		/// </summary>
		public string HashPassword()
		{
			return FenroFen.Utils.MmUrlUtils.Hash(mUserPassword); 
		}

		public string PrUserPassword
		{
			get { return mUserPassword ; }
			set { mUserPassword = value ; }
		}

		public string PrActivationCode
		{
			get { return mActivationCode ; }
			set { mActivationCode = value ; }
		}

		public string PrDeviceId
		{
			get { return mDeviceId ; }
			set { mDeviceId = value ; }
		}

		public string PrCLtoken
		{
			get { return mCLtoken ; }
			set { mCLtoken = value ; }
		}

		public DateTime PrTrialEndDate
		{
			get { return mTrialEndDate; }
			set { mTrialEndDate = value; }
		}

		public int PrTrialEndUsedNumber
		{
			get { return mTrialEndUsedNumber;}
			set { mTrialEndUsedNumber = value; }
		}

		public int PrApplicationNumOfUses
		{
			get { return mApplicationNumOfUses;}
			set { mApplicationNumOfUses = value; }
		}

		public bool PrShowExtendTrialMenu
		{
			get {return mShowExtendTrialMenu;}
			set {mShowExtendTrialMenu = value;}
		}

		public string PrImageryCountry
		{
			get { return mImageryCountry; }
			set { mImageryCountry = value; }
		}
	
		public string PrImageryState
		{
			get { return mImageryState; }
			set { mImageryState = value; }
		}
	
		public string PrImageryMapName
		{
			get { return mImageryMapName; }
			set { mImageryMapName = value; }
		}

		public DateTime PrImageryLastUpdateDate
		{
			get { return mImageryLastUpdateDate; }
			set { mImageryLastUpdateDate = value; }
		}
	
		public string PrImageryMapType
		{
			get { return mImageryMapType; }
			set { mImageryMapType = value; }
		}

		public bool PrImageryFirstIn
		{
			get { return mImageryFirstIn; }
			set { mImageryFirstIn = value; }
		}

		public bool PrImageryFirstZoom
		{
			get { return mImageryFirstZoom; }
			set { mImageryFirstZoom = value; }
		}

		public bool PrImageryIsAnimated
		{
			get { return mImageryIsAnimated; }
			set { mImageryIsAnimated = value; }
		}

		public string PrConversionCategory
		{
			get {return mConversionType;}
			set {mConversionType = value;}
		}

		public int PrComboFromIndex
		{
			get {return mFromIndex;}
			set {mFromIndex = value;}
		}

		
		public int PrComboToIndex
		{
			get {return mToIndex;}
			set {mToIndex = value;}
		}
		

		public string PrClothingCategory
		{
			get {return mClothingType;}
			set {mClothingType = value;}
		}

		public int PrComboClothingIndex
		{
			get {return mClothinComboIndex;}
			set {mClothinComboIndex =value;}
		}
					
		#endregion

	}
}
