/*
 * Wraps a set of license, session and custom-data requests as fixed-format messages that are
 * passed through a stream to the invoke method inherited from the base class. Every method follows
 * one pattern. It builds a new CStream, writes a header of an int 0, a long 0 and a
 * method-specific long, appends its arguments, and calls invoke. A nonzero status is returned
 * unchanged. On status 0 the same stream is read back, first any output string or byte data, then
 * a final int that becomes the return value. No state is kept between calls, because each call
 * builds its own stream.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace com.appkey.api
{
  /// <summary>
  /// Exposes one public method per request. They all share the header layout and the error
  /// handling, and differ only in the third header value and in the arguments and outputs that
  /// follow it.
  /// </summary>
  public class CShellApi : com.appkey.api.support.CShellApiBase
  {
    /// <summary>
    /// Sends a request with no arguments and returns the int read from the reply, or the invoke
    /// status if that status is nonzero.
    /// </summary>
    public int showActivationWizard()
    {
      // A fresh stream per call carries both the request and, after invoke, the reply, so no two
      // calls share a buffer.
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      // Header layout shared by every method: int 0, long 0, then a long that is the only header
      // value differing between methods. Changing the order or the widths would change the bytes
      // invoke receives.
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(4641343175587793081L);
      // A nonzero status returns before anything is read, so the caller gets that status in place
      // of the reply int; both travel in the same return value.
      int result = invoke(stream); if (result != 0) return result;
      // Reached only on success; the reply's trailing int becomes the result.
      return stream.readInt();
    }

    /// <summary>
    /// Returns a string through value alongside the int result.
    /// </summary>
    public int querySerial(out String value)
    {
      // Assigned before any other work so that value is empty, not unset, when invoke fails and
      // the method returns early.
      value = "";
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(8270686027996345588L);
      int result = invoke(stream); if (result != 0) return result;
      // The string comes before the trailing int in the reply, so reading them in the other order
      // would misread both.
      value = stream.readString();
      return stream.readInt();
    }

    public int querySerialKey(out String value)
    {
      value = "";
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(6261417775795470805L);
      int result = invoke(stream); if (result != 0) return result;
      value = stream.readString();
      return stream.readInt();
    }

    public int querySiteCode(out String value)
    {
      value = "";
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(8743150257841331099L);
      int result = invoke(stream); if (result != 0) return result;
      value = stream.readString();
      return stream.readInt();
    }

    public int queryActivationKey(out String value)
    {
      value = "";
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(615552244014202764L);
      int result = invoke(stream); if (result != 0) return result;
      value = stream.readString();
      return stream.readInt();
    }

    /// <summary>
    /// Like the other get methods here, this sends only the header and returns the reply int; what
    /// that int means is decided by the receiver, not by this code.
    /// </summary>
    public int getLicenseIsEvaluation()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(2065806583248023579L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseIsTemporary()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(1066385134658535091L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseMaxUsers()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(2220620618900591294L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseMaxDays()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(924587619577166594L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseMaxRuns()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(703818075034080165L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseMaxUsageHours()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(4104149736541206228L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseMaxToken1()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(6589009682411807331L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseMaxToken2()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(6967415789231957318L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseExtra1()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(5276236460066866847L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseExtra2()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(4504335023359292232L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseRemainingDays()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(2278538903784748273L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseRemainingRuns()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(4080797165568154910L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseRemainingUsageHours()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(3428404449296840479L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseRemainingToken1()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(778191696494824420L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseRemainingToken2()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(7170642420724084727L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    /// <summary>
    /// Sends quantity after the header and returns the reply int unchanged, with no local check on
    /// the sign or size of quantity.
    /// </summary>
    public int consumeLicenseToken1(int quantity)
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(2065369315784440290L);
      // Arguments always follow the three header values, in the order the method lists them.
      stream.writeInt(quantity);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int consumeLicenseToken2(int quantity)
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(2458800423631510816L);
      stream.writeInt(quantity);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getLicenseActiveUsers()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(6032992409857876739L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    /// <summary>
    /// Sends no arguments; this class has no fields, so it keeps no session state of its own
    /// between enterSession and leaveSession.
    /// </summary>
    public int enterSession()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(1169993963919552198L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int leaveSession()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(8910491174227168356L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getSessionLevel()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(1778958509072584995L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    /// <summary>
    /// Returns a string in tags. Because tags is cleared to empty first, a failed call leaves an
    /// empty string rather than whatever the caller passed in.
    /// </summary>
    public int queryVersionTags(out String tags)
    {
      tags = "";
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(2797672530473474949L);
      int result = invoke(stream); if (result != 0) return result;
      tags = stream.readString();
      return stream.readInt();
    }

    public int querySelectedVersionTag(out String tag)
    {
      tag = "";
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(3365442770450895691L);
      int result = invoke(stream); if (result != 0) return result;
      tag = stream.readString();
      return stream.readInt();
    }

    /// <summary>
    /// Sends no arguments and returns the reply int, or the nonzero invoke status.
    /// </summary>
    public int getCustomDataCount()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(2045636722244741739L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    /// <summary>
    /// index is written as an int after the header and is not range-checked here; the name comes
    /// back as a string ahead of the trailing int.
    /// </summary>
    public int getCustomDataName(int index, out String name)
    {
      name = "";
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(5210464680983990215L);
      stream.writeInt(index);
      int result = invoke(stream); if (result != 0) return result;
      name = stream.readString();
      return stream.readInt();
    }

    /// <summary>
    /// name is serialized with writeString after the header; how a null name is handled is up to
    /// CStream, not this method.
    /// </summary>
    public int deleteCustomData(String name)
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(1672415421520233579L);
      stream.writeString(name);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int getCustomDataSize(String name)
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(4102105603947119320L);
      stream.writeString(name);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int setCustomDataSize(String name, int size)
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(4497093152003283082L);
      stream.writeString(name);
      stream.writeInt(size);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    /// <summary>
    /// Writes name, offset and size, then on success fills buffer from the reply before reading the
    /// trailing int.
    /// </summary>
    public int readCustomDataChunk(String name, int offset, int size, byte[] buffer)
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(2684063681522474645L);
      stream.writeString(name);
      stream.writeInt(offset);
      stream.writeInt(size);
      int result = invoke(stream); if (result != 0) return result;
      // buffer must already be allocated by the caller. How many bytes readBytes copies is decided
      // by CStream and the reply, since the size argument is not passed to it.
      stream.readBytes(buffer);
      return stream.readInt();
    }

    /// <summary>
    /// Mirrors readCustomDataChunk but sends data: name, offset, size, then size bytes from buffer.
    /// It returns only the reply int.
    /// </summary>
    public int writeCustomDataChunk(String name, int offset, int size, byte[] buffer)
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(4999961055457402784L);
      stream.writeString(name);
      stream.writeInt(offset);
      stream.writeInt(size);
      // Only the first size bytes of buffer are sent, so buffer may be longer than size; in the
      // request the bytes come after the size field.
      stream.writeBytes(buffer, size);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    /// <summary>
    /// Whole-entry counterpart of readCustomDataChunk with no offset: sends name and size, then
    /// fills buffer from the reply on success.
    /// </summary>
    public int loadCustomData(String name, int size, byte[] buffer)
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(1355979642228622582L);
      stream.writeString(name);
      stream.writeInt(size);
      int result = invoke(stream); if (result != 0) return result;
      stream.readBytes(buffer);
      return stream.readInt();
    }

    /// <summary>
    /// Whole-entry counterpart of writeCustomDataChunk: sends name, size and the first size bytes
    /// of buffer.
    /// </summary>
    public int saveCustomData(String name, int size, byte[] buffer)
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(2468270321456721591L);
      stream.writeString(name);
      stream.writeInt(size);
      stream.writeBytes(buffer, size);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    /// <summary>
    /// index is sent as an int. The value read back is returned directly, so a nonzero invoke
    /// status and a stored value share the same return channel.
    /// </summary>
    public int getUserData(int index)
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(24382548753931801L);
      stream.writeInt(index);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    public int isRemoteAuthorization()
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(5277700372298365502L);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }

    /// <summary>
    /// Sends no arguments. value holds the string part of the reply, and it is empty when invoke
    /// fails.
    /// </summary>
    public int revokeLicense(out String value)
    {
      value = "";
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(1060356052293450466L);
      int result = invoke(stream); if (result != 0) return result;
      value = stream.readString();
      return stream.readInt();
    }

    /// <summary>
    /// The only method here that sends a bool; silent is written after the header with writeBool.
    /// </summary>
    public int updateRemoteAuthorization(bool silent)
    {
      com.appkey.api.support.CStream stream = new com.appkey.api.support.CStream();
      stream.writeInt(0); stream.writeLong(0L); stream.writeLong(4910730642214106512L);
      stream.writeBool(silent);
      int result = invoke(stream); if (result != 0) return result;
      return stream.readInt();
    }
  }
}
