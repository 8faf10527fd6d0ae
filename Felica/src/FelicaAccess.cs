using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Felica
{
	/// <summary>
	/// Static wrappers around the native felica.dll exports: the private externs take marshalling
	/// structs, and the public methods build those structs from the managed classes below, allocate
	/// any native buffers, and copy results back.
	/// </summary>
	public class Access
	{
		[DllImport("felica.dll", EntryPoint = "initialize_library")]
		public static extern bool InitializeLibrary();

		[DllImport("felica.dll", EntryPoint = "dispose_library")]
		public static extern bool DisposeLibrary();

		[DllImport("felica.dll", EntryPoint = "get_version_information", CharSet = CharSet.Ansi)]
		private static extern bool get_version_information(StringBuilder version_information);

		[DllImport("felica.dll", EntryPoint = "get_last_error_type")]
		public static extern bool GetLastErrorType(ref int errorType);

		/// <summary>
		/// Sequential layout mirrors the native struct, so the field order and types must not
		/// change.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct structure_reader_writer_mode_without_encryption
		{
			public string PortName;
			public UInt32 BaudRate;
		};

		[DllImport("felica.dll", EntryPoint = "open_reader_writer_without_encryption", CharSet = CharSet.Ansi)]
		private static extern bool open_reader_writer_without_encryption(ref structure_reader_writer_mode_without_encryption reader_writer_mode_without_encryption);

		[DllImport("felica.dll", EntryPoint = "open_reader_writer_auto")]
		public static extern bool OpenReaderWriterAuto();

		[DllImport("felica.dll", EntryPoint = "close_reader_writer")]
		public static extern bool CloseReaderWriter();

		/// <summary>
		/// pSystemCode must point to two bytes of unmanaged memory that hold the system code; the
		/// callers fill it with a ushort.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct structure_polling
		{
			public IntPtr pSystemCode;
			public byte TimeSlot;
		};

		/// <summary>
		/// Both pointers must point to 8-byte unmanaged buffers that the native call fills; the
		/// wrappers below allocate them.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct structure_card_information
		{
			public IntPtr pCardIDm;
			public IntPtr pCardPMm;
		};

		[DllImport("felica.dll", EntryPoint = "polling_and_get_card_information")]
		private static extern bool polling_and_get_card_information(ref structure_polling polling, ref byte number_of_cards, ref structure_card_information card_information);

		[StructLayout(LayoutKind.Sequential)]
		public struct structure_call_back_parameters
		{
			public int Handle;
			public string MessageOfCardFind;
			public string MessageOfCardLoss;
			public UInt32 Interval;
			public UInt32 RetryCount;
		};

		[DllImport("felica.dll", EntryPoint = "set_call_back_parameters", CharSet = CharSet.Ansi)]
		private static extern bool set_call_back_parameters(ref structure_call_back_parameters call_back_parameters);

		[DllImport("felica.dll", EntryPoint = "start_polling")]
		private static extern bool start_polling(ref structure_polling polling);

		[DllImport("felica.dll", EntryPoint = "get_number_of_cards")]
		private static extern bool get_number_of_cards(IntPtr number_of_cards);

		[DllImport("felica.dll", EntryPoint = "stop_polling")]
		public static extern bool StopPolling();

		[DllImport("felica.dll", EntryPoint = "get_last_card_information")]
		private static extern bool get_last_card_information(byte card_index, ref structure_card_information card_information);

		[DllImport("felica.dll", EntryPoint = "dumb")]
		public static extern bool Dumb(ref input_structure_dumb input_dumb, ref output_structure_dumb output_dumb);

		public static bool GetVersionInformation(out String version)
		{
			// The native function writes into this buffer, whose capacity is 256 characters; the
			// text becomes the out value only when the call reports success.
			StringBuilder version_information = new StringBuilder(256);
			if (get_version_information(version_information) == true)
			{
				version = version_information.ToString();
				return true;
			}
			version = null;
			return false;
		}

		/// <summary>
		/// Copies the managed settings into the marshalling struct field by field and returns the
		/// native result unchanged.
		/// </summary>
		public static bool OpenReaderWriterWithoutEncryption(ReaderWriterModeWithoutEncryption readerWriterMode)
		{
			structure_reader_writer_mode_without_encryption readerWriterModeWithoutEncryption = new structure_reader_writer_mode_without_encryption();
			readerWriterModeWithoutEncryption.PortName = readerWriterMode.PortName;
			readerWriterModeWithoutEncryption.BaudRate = readerWriterMode.BaudRate;
			return open_reader_writer_without_encryption(ref readerWriterModeWithoutEncryption);
		}

		/// <summary>
		/// Reads a single card's IDm and PMm; numberOfCards is assigned only on success, so on
		/// failure the caller's value stays as it was.
		/// </summary>
		public static bool PollingAndGetCardInfomation(Polling polling, ref int numberOfCards, out CardInformation cardInformation)
		{
			// Packs the two bytes low-first: SystemCode {0x12, 0x34} gives 0x3412, which a
			// little-endian machine stores as 12 34, the array's own order.
			ushort systemCode = (ushort)(polling.SystemCode[0] + polling.SystemCode[1] * 256);
			IntPtr ptrSystemCode = Marshal.AllocCoTaskMem(2);
			Marshal.StructureToPtr(systemCode, ptrSystemCode, false);
			structure_polling structurePolling = new structure_polling();
			structurePolling.pSystemCode = ptrSystemCode;
			structurePolling.TimeSlot = polling.TimeSlot;
			byte nuberOfCards = 0;
			// Eight bytes each, which matches the UInt64 read back after the call.
			IntPtr ptrCardIDm = Marshal.AllocCoTaskMem(8);
			IntPtr ptrCardPMm = Marshal.AllocCoTaskMem(8);
			structure_card_information structureCardInformation = new structure_card_information();
			structureCardInformation.pCardIDm = ptrCardIDm;
			structureCardInformation.pCardPMm = ptrCardPMm;
            
			if (polling_and_get_card_information(ref structurePolling, ref nuberOfCards, ref structureCardInformation) == true)
			{
				numberOfCards = nuberOfCards;
				// The 8 bytes are read as one UInt64 in native byte order, then split again in the
				// loop below.
				UInt64 cardIDm = (UInt64)Marshal.PtrToStructure(structureCardInformation.pCardIDm, typeof(UInt64));
				UInt64 cardPMm = (UInt64)Marshal.PtrToStructure(structureCardInformation.pCardPMm, typeof(UInt64));
				// The buffers are freed on both the success and failure paths, after their
				// contents have been copied out and before returning.
				Marshal.FreeCoTaskMem(ptrSystemCode);
				Marshal.FreeCoTaskMem(ptrCardIDm);
				Marshal.FreeCoTaskMem(ptrCardPMm);
				cardInformation = new CardInformation();
				// Takes the lowest byte first. If memory held 01 02 … 08, then cardIDm is
				// 0x0807060504030201 on little-endian, and CardIDm[0] gets 01, keeping the memory
				// order.
				for (int i = 0; i < 8; i++)
				{
					cardInformation.CardIDm[i] = (byte)(cardIDm & 0xFF);
					cardInformation.CardPMm[i] = (byte)(cardPMm & 0xFF);
					cardIDm >>= 8;
					cardPMm >>= 8;
				}
				return true;
			}
			Marshal.FreeCoTaskMem(ptrSystemCode);
			Marshal.FreeCoTaskMem(ptrCardIDm);
			Marshal.FreeCoTaskMem(ptrCardPMm);
			cardInformation = null;
			return false;
		}

		/// <summary>
		/// Copies all five fields unchanged into the marshalling struct. The result is true only
		/// when the native call succeeds.
		/// </summary>
		public static bool SetCallbackParameters(CallbackParameters callbackParameters)
		{
			structure_call_back_parameters structureCallBackParameters = new structure_call_back_parameters();
			structureCallBackParameters.Handle = callbackParameters.Handle;
			structureCallBackParameters.MessageOfCardFind = callbackParameters.MessageOfCardFind;
			structureCallBackParameters.MessageOfCardLoss = callbackParameters.MessageOfCardLoss;
			structureCallBackParameters.Interval = callbackParameters.Interval;
			structureCallBackParameters.RetryCount = callbackParameters.RetryCount;
			if (set_call_back_parameters(ref structureCallBackParameters) == true)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Holds the system-code buffer of the polling that last started successfully. It stays
		/// allocated so the native side can keep using it until a later StartPolling replaces it.
		/// </summary>
		private static IntPtr ptrPollingSystemCode = IntPtr.Zero;

		/// <summary>
		/// Builds the system code like PollingAndGetCardInfomation, but it does not free the buffer
		/// on success.
		/// </summary>
		public static bool StartPolling(Polling polling)
		{
			ushort systemCode = (ushort)(polling.SystemCode[0] + polling.SystemCode[1] * 256);
			IntPtr ptrSystemCode = Marshal.AllocCoTaskMem(2);
			Marshal.StructureToPtr(systemCode, ptrSystemCode, false);
			structure_polling structurePolling = new structure_polling();
			structurePolling.pSystemCode = ptrSystemCode;
			structurePolling.TimeSlot = polling.TimeSlot;
			// On success the old buffer is released only after the new polling has started. On the
			// first call the field is still IntPtr.Zero.
			if (start_polling(ref structurePolling) == true)
			{
				// 前のポーリングのシステムコードを解放し、今のポーリングが使うものを持っておく
				Marshal.FreeCoTaskMem(ptrPollingSystemCode);
				ptrPollingSystemCode = ptrSystemCode;
				return true;
			}
			else
			{
				// A failed start frees only the new buffer, so the buffer in use by an earlier
				// successful polling stays valid.
				Marshal.FreeCoTaskMem(ptrSystemCode);
				int errType = 0;
				// The error type is fetched, but the method still returns false without passing it
				// on.
				Access.GetLastErrorType(ref errType);
			}
			return false;
		}

		public static bool GetNumberOfCards(ref int numberOfCards)
		{
			// One byte is allocated, enough for the native count. It is read back as a byte and
			// widened to int.
			IntPtr ptrNumberOfCards = Marshal.AllocCoTaskMem(1);
			if (get_number_of_cards(ptrNumberOfCards) == true)
			{
				numberOfCards = Convert.ToInt32(Marshal.PtrToStructure(ptrNumberOfCards, typeof(byte)));
				Marshal.FreeCoTaskMem(ptrNumberOfCards);
				return true;
			}
			Marshal.FreeCoTaskMem(ptrNumberOfCards);
			return false;
		}

		/// <summary>
		/// Gives the IDm and PMm for the card at cardIndex, using the same byte splitting as
		/// PollingAndGetCardInfomation.
		/// </summary>
		public static bool GetLastCardInformation(int cardIndex, out CardInformation cardInformation)
		{
			structure_card_information structureCardInformation = new structure_card_information();
			structureCardInformation.pCardIDm = Marshal.AllocCoTaskMem(8);
			structureCardInformation.pCardPMm = Marshal.AllocCoTaskMem(8);
			// cardIndex is truncated to a byte, so 256 becomes 0 and 300 becomes 44.
			if (get_last_card_information((byte)cardIndex, ref structureCardInformation) == true)
			{
				UInt64 cardIDm = (UInt64)Marshal.PtrToStructure(structureCardInformation.pCardIDm, typeof(UInt64));
				UInt64 cardPMm = (UInt64)Marshal.PtrToStructure(structureCardInformation.pCardPMm, typeof(UInt64));
				// The pointers are freed straight from the struct fields after their values have
				// been copied into locals.
				Marshal.FreeCoTaskMem(structureCardInformation.pCardIDm);
				Marshal.FreeCoTaskMem(structureCardInformation.pCardPMm);
				cardInformation = new CardInformation();
				for (int i = 0; i < 8; i++)
				{
					cardInformation.CardIDm[i] = (byte)(cardIDm & 0xFF);
					cardInformation.CardPMm[i] = (byte)(cardPMm & 0xFF);
					cardIDm >>= 8;
					cardPMm >>= 8;
				}
				return true;
			}
			Marshal.FreeCoTaskMem(structureCardInformation.pCardIDm);
			Marshal.FreeCoTaskMem(structureCardInformation.pCardPMm);
			cardInformation = null;
			return false;
		}
	}

	/// <summary>
	/// Managed input for OpenReaderWriterWithoutEncryption. Its two fields are copied into the
	/// native struct as they are.
	/// </summary>
	public class ReaderWriterModeWithoutEncryption
	{
		public string PortName;
		public UInt32 BaudRate;

		public ReaderWriterModeWithoutEncryption()
		{
		}
		public ReaderWriterModeWithoutEncryption(String portName, UInt32 baudRate)
		{
			this.PortName = portName;
			this.BaudRate = baudRate;
		}
	}

	/// <summary>
	/// Managed input for polling. Both polling methods read SystemCode[0] and SystemCode[1], so an
	/// array shorter than two throws there.
	/// </summary>
	public class Polling
	{
		public byte[] SystemCode;
		public byte TimeSlot;

		public Polling()
		{
			this.SystemCode = new byte[2];
		}
	}

	/// <summary>
	/// Holds one card's two 8-byte identifiers in the byte order the wrappers above produce.
	/// </summary>
	public class CardInformation
	{
		public byte[] CardIDm;
		public byte[] CardPMm;

		public CardInformation()
		{
			this.CardIDm = new byte[8];
			this.CardPMm = new byte[8];
		}

		/// <summary>
		/// Concatenates each byte as two lowercase hex digits in index order, always giving 16
		/// characters: {0x01, 0xAB, 0, 0, 0, 0, 0, 0} gives "01ab000000000000".
		/// </summary>
		public string GetIDm()
		{
			string idm = "";
			for (int i = 0; i < 8; i++)
			{
				idm += this.CardIDm[i].ToString("x2");
			}
			return idm;
		}
	}

	/// <summary>
	/// Managed input for SetCallbackParameters. Its fields match structure_call_back_parameters one
	/// to one.
	/// </summary>
	public class CallbackParameters
	{
		public int Handle;
		public string MessageOfCardFind;
		public string MessageOfCardLoss;
		public UInt32 Interval;
		public UInt32 RetryCount;

		public CallbackParameters()
		{
		}
		public CallbackParameters(int handle, string messageOfCardFind, string messageOfCardloss, UInt32 interval, UInt32 retryCount)
		{
			this.Handle = handle;
			this.MessageOfCardFind = messageOfCardFind;
			this.MessageOfCardLoss = messageOfCardloss;
			this.Interval = interval;
			this.RetryCount = retryCount;
		}
	}

	/// <summary>
	/// Passed by reference to Dumb. The sequential layout must match the native input struct.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct input_structure_dumb
	{
		public UInt16 time_out;
		public UInt16 retry_count;
		public IntPtr card_command_packet_data;
		public string card_command_packet_length;
	};

	/// <summary>
	/// Both members are pointers that Dumb's output struct carries back to the caller.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct output_structure_dumb
	{
		public IntPtr card_response_packet_data;
		public IntPtr card_response_packet_length;
	};
}
