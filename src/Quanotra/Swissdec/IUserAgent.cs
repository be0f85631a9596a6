/*
 * Identifies a program by producer, name and version, plus a decimal standard version and a
 * certificate string.
 */
using System;


namespace Quanotra.Swissdec
{
	
	public interface IUserAgent
	{
		string							Producer
		{
			get;
		}

		string							Name
		{
			get;
		}

		string							Version
		{
			get;
		}

		decimal							StandardVersion
		{
			get;
		}

		string							Certificate
		{
			get;
		}
	}
}
