// ARTTrackSMCPP: reads the tracker's latest frame out of one POSIX shared-memory object.
// This header holds the layout of that frame, which the tracker's server writes and the library reads.
#ifndef ARTTRACKSMCPP_H
#define ARTTRACKSMCPP_H

#include <stdint.h>

#define ARTTRACKSM_NAME "/ARTTrackSM"
#define ARTTRACKSM_MAX_MARKER 100
#define ARTTRACKSM_MAX_BODY 10
#define ARTTRACKSM_MAX_FLYSTICK 2

// Flystick inputs, one bit each, bit 0 up.
enum ARTTrackSMInput
{
	ART_GACHETTE = 0x01,
	ART_BUTTON_LEFT = 0x02,
	ART_BUTTON_MIDDLE = 0x04,
	ART_BUTTON_RIGHT = 0x08,
	ART_BUTTON_MOVE_LEFT = 0x10,
	ART_BUTTON_MOVE_RIGHT = 0x20,
	ART_BUTTON_MOVE_UP = 0x40,
	ART_BUTTON_MOVE_DOWN = 0x80
};

struct ARTTrackSMMarker
{
	int32_t id;
	float quality;
	double loc[3];
};

struct ARTTrackSMBody
{
	int32_t id;
	double loc[3];
	double ang[3];
	double rot[9];
};

struct ARTTrackSMFlystick
{
	int32_t in_frame;
	int32_t id;
	float quality;
	double loc[3];
	double ang[3];
	double rot[9];
	uint32_t held;			// inputs held in this frame
	uint32_t held_before;	// inputs held in the frame before
};

struct ARTTrackSMFrame
{
	int64_t frame_id;		// -1 until the first frame
	double sec;
	int32_t nmarker;
	ARTTrackSMMarker marker[ARTTRACKSM_MAX_MARKER];
	int32_t nbody;
	ARTTrackSMBody body[ARTTRACKSM_MAX_BODY];
	ARTTrackSMFlystick flystick[ARTTRACKSM_MAX_FLYSTICK];
};

// Creates (or re-creates) the object and maps it for writing, frame id -1. 1 on success, 0 on failure.
extern "C" int create_shared_memory();

// The frame mapped by create_shared_memory or init_shared_memory, null when none is.
ARTTrackSMFrame* shared_frame();

#endif
