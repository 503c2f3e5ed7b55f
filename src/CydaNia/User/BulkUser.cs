/*
 * Reads CSV user records from a file or a string and adds them to, or deletes them from, the
 * policy server through AdminClient in batches of 100. ParseFile or ParseString sizes the progress
 * form, and ProcessReader shows it modally; the form then drives pf_StepEvent, which reads one
 * record per step through GetNextRecord and ParseCsvLine, builds a User and buffers it in ds.
 * UpdatePolicyServer sends each full batch and the remainder at end of input, and every failure
 * becomes a row in ErrorDS.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using MAClient.VELNENORClient;
using CydaNia.Client.Admin.MABulkReport;
using CydaNia.Windows.Forms;
using CydaNia.Diagnostics;
using CydaNia.Data.AdminTypes;

namespace CydaNia.User
{
	public class BulkUser
	{
		private readonly ProgressForm pf;
		private readonly AdminClient ac;
		private readonly int groupIndex = -1;
		/// <summary>
		/// Set by the progress form's stop event; the step handler checks it after reading each
		/// record and before sending the last batch.
		/// </summary>
		private bool stopFlag;

		private readonly BulkImportErrorSet errorDS;
		private readonly Command command;
		private int userCount;

		/// <summary>
		/// Set by ProcessReader and read one line per step.
		/// </summary>
		private TextReader textReader;
		private List<global::MAClient.VELNENORClient.User> ds;
		/// <summary>
		/// Records buffered in ds since the last send; the batch goes out when this reaches 100.
		/// </summary>
		private long recordCount;
		private int succeedCount;

		private readonly string[] headers_forNoneADUser = { "UserID", "FirstName", "LastName", "EmployeeID", "EmailAddress" };
		private readonly string[] headers_forADUser = { "UserID", "FirstName", "LastName", "EmployeeID", "EmailAddress","DirectoryObjectID", "DistinguishedName", "NetBIOSName", "DomainName" };
		/// <summary>
		/// Expected column count per record: 5 normally, 9 when the constructor's fromAD flag is
		/// set.
		/// </summary>
		private readonly string[] headers;
		/// <summary>
		/// Zero-based index of the last non-blank record read, or -1 before the first.
		/// </summary>
		private int currentRecordIndex = -1;
        private bool bulkADUser = false;

		public enum Command
		{
			AddUsers,
			DeleteUsers
		}

		public BulkUser(AdminClient ac, int groupIndex, Command command, bool fromAD = false)
		{
			this.ac = ac;
			this.groupIndex = groupIndex;
			this.command = command;

			pf = new ProgressForm();
			pf.StepEvent += pf_StepEvent;
			pf.StopEvent += pf_StopEvent;

			errorDS = new BulkImportErrorSet();
            this.bulkADUser = fromAD;
            if (bulkADUser)
            {
                headers = headers_forADUser;
            }

            else
            {
                headers = headers_forNoneADUser;
            }

            
		}

		public BulkImportErrorSet ErrorDS
		{
			get
			{
				return errorDS;
			}
		}

		public int UserCount
		{
			get
			{
				return userCount;
			}
		}

		public int SucceedCount
		{
			get
			{
				return succeedCount;
			}
		}

		void pf_StopEvent(bool canceled)
		{
			stopFlag = true;
		}

		/// <summary>
		/// One progress step: returns true while more records may follow, and false at end of
		/// input, on cancel, on a record with too many columns or on an unexpected error.
		/// </summary>
		bool pf_StepEvent(int count)
		{
			try
			{
				var values = GetNextRecord();
				if (values != null)
				{
					if (stopFlag)
					{
						return false;
					}

					// The full batch is sent before the 101st record joins it, so each send holds
					// exactly 100 records until the final partial one.
					if (recordCount == 100)
					{
						succeedCount += UpdatePolicyServer(ds, currentRecordIndex - recordCount + 1);
						recordCount = 0;
						ds.Clear();
					}

					try
					{
						// GetNextRecord has already padded short rows, so only a row with extra
						// columns lands here, and it stops the whole run.
						if ( values.Length != headers.Length)
						{
							errorDS.Error.AddErrorRow(currentRecordIndex.ToString(), string.Empty, NonBrandedResources.FileCorrupted);
							return false;
						}

						var user = new global::MAClient.VELNENORClient.User();
                         

						for (int i = 0; i < headers.Length; i ++)
						{
							user.EnterpriseIndex = ac.EnterpriseIndex;
							user.UserID = values[0];
							user.FirstName = values[1];
							user.LastName = values[2];
							user.EmployeeID = values[3];
							user.EmailAddress = values[4];
							// Only a nine-column row fills the directory fields, and its
							// distinguished name arrives Base64-encoded.
							if (values.Length == headers_forADUser.Length)
							{
								user.DirectoryObjectID = values[5];
								user.DistinguishedName = ConvertFromBase64String(values[6]);
								user.NetBIOSName = values[7];
								user.DomainName = values[8];
							}
				
							user.UserType = 0;
							user.GroupIndex = groupIndex;
						}

						ds.Add(user);
						recordCount++;
					}
					catch (Exception ex)
					{
						// A bad field, such as invalid Base64, records an error for this row only,
						// and the run goes on with the next record.
						var index = currentRecordIndex + 1;
						errorDS.Error.AddErrorRow(index.ToString(), string.Empty, ex.Message);
						return true;
					}
				}
				else
				{
					if (!stopFlag)
					{
						if (recordCount > 0)
						{
							succeedCount += UpdatePolicyServer(ds, currentRecordIndex - recordCount + 2);
						}
					}
					// The run ends at end of input, with or without a batch left or Cancel pressed.
					return false;
				}
			
				return true;
			}
			catch (Exception ex)
			{
				errorDS.Error.AddErrorRow(Diagnostics.Properties.DiagnosticsResources.TraceMessageSubstitutionException, string.Empty, ex.ToString());
			}
			return false;
		}

		/// <summary>
		/// Decodes Base64 into UTF-8 text; null or empty input gives an empty string, and malformed
		/// input throws FormatException for the caller to catch.
		/// </summary>
		private string ConvertFromBase64String(string source)
		{
			if (string.IsNullOrEmpty(source))
				return string.Empty;

			Byte[] encbuff = Convert.FromBase64String(source);
			return new UTF8Encoding().GetString(encbuff);
		}


		/// <summary>
		/// Returns the next non-blank line split into fields and padded with empty strings up to
		/// the expected column count, or null at end of input. Example: with five headers, the line
		/// a,b yields a, b and three empty strings. Blank lines are skipped and not counted.
		/// </summary>
		private string[] GetNextRecord()
		{
			var line = textReader.ReadLine();
			if (line == null)
			{
				return null;
			}

			if (line.Trim().Length == 0)
			{
				return GetNextRecord();
			}

			var values = ParseCsvLine(line);

			if (values.Length < headers.Length)
			{
				var newValues = new string[headers.Length];
				Array.Copy(values, newValues, values.Length);
				for (int i = values.Length; i < headers.Length; i++)
				{
					newValues[i] = "";
				}
				values = newValues;
			}
			currentRecordIndex++;
			return values;
		}

		/// <summary>
		/// Splits one line on commas outside double quotes. Example: a,"b,c", yields a, b,c and an
		/// empty string, because a trailing comma adds an empty last field; a leading comma
		/// likewise adds an empty first field.
		/// </summary>
		public static string[] ParseCsvLine(string inputLine)
		{
			char[] chars = inputLine.ToCharArray();
			List<string> result = new List<string>();
			StringBuilder sb = new StringBuilder();
			// True at the start of a field, where a quote opens a quoted field and a comma means
			// the field is empty.
			bool previousWhiteSpaceFlag = true;
			int i = 0;
			bool quotedString = false;
			// True right after a quoted field closes, so a following quote reopens it and is kept
			// as a literal quote: "a""b" yields a"b.
			bool postQuotedFlag = true;

			while (i < chars.Length)
			{
				char c = chars[i];
				if (previousWhiteSpaceFlag)
				{
					if (c == '"')
					{
						quotedString = true;
						postQuotedFlag = false;
						previousWhiteSpaceFlag = false;
						i++;
					}
					else if (c == ',')
					{
						result.Add("");
						postQuotedFlag = true;
						i++;
					}
					else
					{
						sb.Append(c);
						postQuotedFlag = false;
						previousWhiteSpaceFlag = false;
                        if (i == chars.Length-1)
                        {
                            result.Add(sb.ToString());
                        }
						i++;
					}
				}
				else if (quotedString)
				{
					if ((c == '"') || (i == chars.Length -1))
					{
                        if (i == chars.Length - 1)
                        {
                            result.Add(sb.ToString());
                        }
						quotedString = false;
						postQuotedFlag = true;
						i++;
					}
					else
					{
                        if (!(c == '"' && chars[i - 1] == '"'))
                        {
                            sb.Append(chars[i]);
                        }
						previousWhiteSpaceFlag = false;
						i++;
					}
				}
				else if (postQuotedFlag && (c == '"'))
				{
					quotedString = true;
					postQuotedFlag = false;
					sb.Append(chars[i]);
					i++;
				}
				else if (c == ',')
				{
					result.Add(sb.ToString());
					previousWhiteSpaceFlag = true;
					sb = new StringBuilder();
					quotedString = false;
					postQuotedFlag = true;
                    if (i == chars.Length-1)
                    {
                        result.Add("");
                    }
					i++;
				}
				else
				{
					postQuotedFlag = false;
					sb.Append(c);
                    if (i == chars.Length - 1)
                    {
                        result.Add(sb.ToString());
                    }
					i++;
				}
			}
			return result.ToArray();
		}


		public bool ParseFile(string fileName)
		{
			if (!File.Exists(fileName))
			{
				errorDS.Error.AddErrorRow(NonBrandedResources.BulkUser_ParseFile_File, string.Empty, string.Format(NonBrandedResources.FileXDoesNotExist, fileName));
				return false;
			}

			var fileLength = new FileInfo(fileName).Length;
			// Sets the progress maximum from the file size; for example, a 900-byte file gives
			// 900/45+1 = 21.
			var estimateRecordCount = fileLength/45 + 1;

			pf.Maximum = Convert.ToInt32(estimateRecordCount);
			pf.RepeatFlag = true;

            // ProcessReader blocks until the modal dialog closes, so the file stays open for the
            // whole run.
            using (var reader = new StreamReader(fileName))
            {
                return ProcessReader(reader);
            }
		}

		public bool ParseString(string csvText)
		{
			pf.Maximum = csvText.Length/45 + 1;
			pf.RepeatFlag = true;

			return ProcessReader(new StringReader(csvText));
		}

		private bool ProcessReader(TextReader csvTextReader)
		{
			try
			{
				textReader = csvTextReader;
				if (ds == null)
				{
					ds = new List<global::MAClient.VELNENORClient.User>();
				}
				else
				{
					ds.Clear();
				}

				pf.ShowDialog();

				return true;
			}
			catch (Exception ex)
			{
				Logging.Post(TraceCategory.Admin, ex);
			}

			return false;
		}

		/// <summary>
		/// Sends one batch with the command chosen at construction and returns how many users the
		/// server answered with response code zero; each non-zero response adds an error row. If
		/// the call throws, one error row holds the exception, and the batch counts no successes.
		/// </summary>
		private int UpdatePolicyServer(List<global::MAClient.VELNENORClient.User> ds, long baseRecordCount)
		{
			int succeeded = 0;
			try
			{
				if (command == Command.AddUsers)
				{
					List<UserShort> addError = ac.AddUsers(groupIndex, ds);
					succeeded = GetErrorDSSucceedCount(addError);


					if (addError != null && addError.Count != 0)
					{
						var index = 0;
						foreach (var item in addError)
						{
							if (item.ResponseCode != 0)
							{
								errorDS.Error.AddErrorRow((index).ToString(), item.UserID, ((PSException)item.PSException).ToString());
								index++;
							}
						}
					}
				}
					// delete
				else if (command == Command.DeleteUsers)
				{
					var delError = ac.DeleteUsers(ds);
					succeeded = GetErrorDSSucceedCount(delError);
					if (delError != null && delError.Count > 0)
					{
						var index = 0;
						foreach (var item in delError)
						{
							if (item.ResponseCode != 0)
							{
								errorDS.Error.AddErrorRow(index.ToString(), item.UserID, ((PSException)item.ResponseCode).ToString());
								index++;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				errorDS.Error.AddErrorRow(Diagnostics.Properties.DiagnosticsResources.TraceMessageSubstitutionException, string.Empty, ex.ToString());
			}
			// Counted even when the call failed, so UserCount can exceed SucceedCount.
			userCount += ds.Count;

			return succeeded;
		}

		private int GetErrorDSSucceedCount(IEnumerable<UserShort> ds)
		{
			var succeeded = 0;
			if (ds !=null)
			{
				foreach (var row in ds)
				{
					if (row.ResponseCode == 0)
					{
						succeeded++;
					}
				}
			}
			return succeeded;
		}
	}
}
