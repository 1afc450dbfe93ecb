using System;
using System.Runtime.InteropServices;

namespace ValvaTo;

/// <summary>
/// Callbacks handed to LsfSdk.dll. Keep each delegate referenced for as long as the SDK may call it.
/// </summary>
public delegate void LOGIN_CALLBACK(string message, int errorCode);
public delegate void LOGOUT_CALLBACK(int errorCode);
/// <summary>
/// 联运背书权限回调，返回数据在cJson中
/// </summary>
public delegate void BIND_CALLBACK(string cJson);

/// <summary>
/// Login UI options as the caller fills them. LsfNativeMethod copies them into LoginOptions_SDK.
/// </summary>
public class LoginOptions
{
    public int Portal;
    public string? CustomPhotoFullPath;
    public string? LoginTxt;
    public string? RealmImg;
    public string? MainColor;
    public string? Hideqq;
    public string? Hidesina;
    public string? Hidewechat;
    public string? UserType;
    public string? UAgreementTxt;
    public string? UAgreementUrl;
    public int countdown;
    public int countdown_default_action;
    public int lang;
    public int version;
    public int preserve1;
    public int preserve2;
    public int preserve3;
}

/// <summary>
/// The native layout of LoginOptions: each string is a BSTR pointer, in this field order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct LoginOptions_SDK
{
    public int Portal;
    public IntPtr CustomPhotoFullPath;
    public IntPtr LoginTxt;
    public IntPtr RealmImg;
    public IntPtr MainColor;
    public IntPtr Hideqq;
    public IntPtr Hidesina;
    public IntPtr Hidewechat;
    public IntPtr UserType;
    public IntPtr UAgreementTxt;
    public IntPtr UAgreementUrl;
    public int countdown;
    public int countdown_default_action;
    public int lang;
    public int version;
    public int preserve1;
    public int preserve2;
    public int preserve3;
}

/// <summary>
/// Options of the half-account to full-account UI as the caller fills them.
/// </summary>
public class Half2FullOptions
{
    public int portal;
    public string? CustomPhotoFullPath;
    public string? LoginTxt;
    public string? RealmImg;
    public string? MainColor;
    public string? UserType;
    public string? UAgreementTxt;
    public string? UAgreementUrl;
    public int lang;
}

/// <summary>
/// The native layout of Half2FullOptions: each string is a BSTR pointer, in this field order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct Half2FullOptions_SDK
{
    public int portal;
    public IntPtr CustomPhotoFullPath;
    public IntPtr LoginTxt;
    public IntPtr RealmImg;
    public IntPtr MainColor;
    public IntPtr UserType;
    public IntPtr UAgreementTxt;
    public IntPtr UAgreementUrl;
    public int lang;
}
