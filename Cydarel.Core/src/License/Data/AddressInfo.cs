/*
 * Holds a customer's address fields and turns them into an encrypted string and back. Each getter
 * trims the stored value and keeps the trimmed copy. Each setter except FirstName logs a
 * CydarelLicenseException with its own code when given null or an empty string, yet stores the
 * value anyway. Encrypt serializes the fields as child elements of a client node and passes only
 * that node's inner XML to CryptoManager. Decrypt reverses this and assigns through the setters,
 * so empty fields are logged again on load.
 */
using System;
using System.Xml;

using Cydarel.Core.Logging;
using Cydarel.Core.Crypto;
using Cydarel.Core.Xml;

namespace Cydarel.Core.License.Data
{
	/// <summary>
	/// Kometenklasse für die Informationen zum Kunden
	/// </summary>
	public sealed class AddressInfo
	{
		private string _clientId = null;
		private string _firstName = null;
		private string _lastName = null;
		private string _street = null;
		private string _zip = null;
		private string _city = null;
		private string _country = null;
		private string _mail = null;

		/// <summary>
		/// Created in the constructor; the setters need it to be present to log their errors.
		/// </summary>
		private Log _log = null;

		public string ClientID
		{
			get
			{
				// The trimmed value is written back to the field, so the untrimmed input is gone
				// after the first read.
				if (this._clientId != null)
				{
					this._clientId = this._clientId.Trim();
				}
				return this._clientId;
			}
			set
			{
				if (this.IsEmpty(value))
				{
					this._log.Error(new CydarelLicenseException("ex_10001"), false);
				}
				this._clientId = value;
			}
		}

		public string FirstName
		{
			get
			{
				if (this._firstName != null)
				{
					this._firstName = this._firstName.Trim();
				}
				return this._firstName;
			}
			set
			{
				// FirstName is the one field stored without an emptiness check.
				this._firstName = value;
			}
		}

		public string LastName
		{
			get
			{
				if (this._lastName != null)
				{
					this._lastName = this._lastName.Trim();
				}
				return this._lastName;
			}
			set
			{
				if (this.IsEmpty(value))
				{
					this._log.Error(new CydarelLicenseException("ex_10002"), false);
				}

				this._lastName = value;
			}
		}

		public string Street
		{
			get
			{
				if (this._street != null)
				{
					this._street = this._street.Trim();
				}
				return this._street;
			}
			set
			{
				if (this.IsEmpty(value))
				{
					this._log.Error(new CydarelLicenseException("ex_10003"), false);
				}
				this._street = value;
			}
		}

		public string ZIP
		{
			get
			{
				if (this._zip != null)
				{
					this._zip = this._zip.Trim();
				}
				return this._zip;
			}
			set
			{
				if (this.IsEmpty(value))
				{
					this._log.Error(new CydarelLicenseException("ex_10004"), false);
				}
				this._zip = value;
			}
		}

		public string City
		{
			get
			{
				if (this._city != null)
				{
					this._city = this._city.Trim();
				}
				return this._city;
			}
			set
			{
				if (this.IsEmpty(value))
				{
					this._log.Error(new CydarelLicenseException("ex_10005"), false);
				}

				this._city = value;
			}
		}

		public string Mail
		{
			get
			{
				if (this._mail != null)
				{
					this._mail = this._mail.Trim();
				}
				return this._mail;
			}
			set
			{
				if (this.IsEmpty(value))
				{
					this._log.Error(new CydarelLicenseException("ex_10006"), false);
				}

				this._mail = value;
			}
		}

		public string Country
		{
			get
			{
				if (this._country != null)
				{
					this._country = this._country.Trim();
				}
				return this._country;
			}
			set
			{
				if (this.IsEmpty(value))
				{
					this._log.Error(new CydarelLicenseException("ex_10007"), false);
				}
				this._country = value;
			}
		}

		public AddressInfo()
		{
			this._log = LogManager.GetLogger(typeof(AddressInfo));
		}

		public string Encrypt()
		{
			XmlDocument doc = null;
			XmlNode rootNode = null;
			string tmp = null;

			doc = new XmlDocument();
			rootNode = XmlHelper.WriteValue(doc, doc, "client");

			XmlHelper.WriteValue(doc, rootNode, "client_id", this.ClientID);
			XmlHelper.WriteValue(doc, rootNode, "first_name", this.FirstName);
			XmlHelper.WriteValue(doc, rootNode, "last_name", this.LastName);
			XmlHelper.WriteValue(doc, rootNode, "street", this.Street);
			XmlHelper.WriteValue(doc, rootNode, "zip", this.ZIP);
			XmlHelper.WriteValue(doc, rootNode, "city", this.City);
			XmlHelper.WriteValue(doc, rootNode, "country", this.Country);
			XmlHelper.WriteValue(doc, rootNode, "mail", this.Mail);
			// The values come through the getters and are therefore trimmed; InnerXml holds the
			// child elements without the enclosing client tag, and only that text is encrypted.
			tmp = CryptoManager.Encrypt(rootNode.InnerXml);
			doc = null;
			return tmp;
		}

		public static AddressInfo Decrypt(string encryptedString)
		{
			AddressInfo info = null;
			XmlDocument doc = null;
			XmlNode rootNode = null;

			// A null or empty input returns null without calling CryptoManager.
			if (encryptedString != null && encryptedString.Length > 0)
			{ 
				info = new AddressInfo();
				doc = new XmlDocument();
				// The decrypted children are placed inside a fresh client node so the //client/...
				// XPath queries below can find them, since Encrypt stored them without that
				// wrapper.
				rootNode = XmlHelper.WriteValue(doc, doc, "client");
				rootNode.InnerXml = CryptoManager.Decrypt(encryptedString);

				info.ClientID = XmlHelper.ReadValue(doc, "//client/client_id");
				info.FirstName = XmlHelper.ReadValue(doc, "//client/first_name");
				info.LastName = XmlHelper.ReadValue(doc, "//client/last_name");
				info.Street = XmlHelper.ReadValue(doc, "//client/street");
				info.ZIP = XmlHelper.ReadValue(doc, "//client/zip");
				info.City = XmlHelper.ReadValue(doc, "//client/city");
				info.Country = XmlHelper.ReadValue(doc, "//client/country");
				info.Mail = XmlHelper.ReadValue(doc, "//client/mail");
			}
			
			return info;
		}

		/// <summary>
		/// Only null and zero length count as empty; a value of spaces passes the setter checks,
		/// and the getter then trims it to an empty string.
		/// </summary>
		private bool IsEmpty(string val)
		{
			if (val == null)
			{
				return true;
			}

			if (val.Length == 0)
			{
				return true;
			}

			return false;
		}

	}
}
