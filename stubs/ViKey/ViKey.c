/* Stand-in for the ViKey USB key's native library ("ViKey"), which 065's USBDog calls through
   DllImport. The key is a device that is not here: VikeyFind finds none, and every other call
   answers that a find must come first. Codes are the ones 065's USBDog declares. */
#include <stdint.h>

#define VIKEY_ERROR_NO_VIKEY 0x80000001u
#define VIKEY_ERROR_NEED_FIND 0x80000003u

uint32_t VikeyFind(uint32_t *pdwCount) { *pdwCount = 0; return VIKEY_ERROR_NO_VIKEY; }
uint32_t VikeyUserLogon(uint16_t index, uint16_t password1, uint16_t password2) { return VIKEY_ERROR_NEED_FIND; }
uint32_t VikeySetSoftID(uint16_t index, int32_t softID) { return VIKEY_ERROR_NEED_FIND; }
uint32_t VikeyGetSoftID(uint16_t index, uint32_t *pSoftID) { return VIKEY_ERROR_NEED_FIND; }
uint32_t ViKeyGetUpdateTag(uint16_t index, uint32_t *pUpdateTag) { return VIKEY_ERROR_NEED_FIND; }
uint32_t VikeyReadData(uint16_t index, uint16_t startAddress, uint16_t length, uint8_t *buffer) { return VIKEY_ERROR_NEED_FIND; }
uint32_t VikeyLogoff(uint16_t index) { return VIKEY_ERROR_NEED_FIND; }
uint32_t ViKeyGetVersionFlag(uint16_t index, uint32_t *pdwVersionFlag) { return VIKEY_ERROR_NEED_FIND; }
