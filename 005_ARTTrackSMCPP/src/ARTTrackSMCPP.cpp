// ARTTrackSMCPP: the exports that ARTTrackSM, ARTLibSMClientCSHARP, ARTTrackSMCS and clientSMconsoleCS call.
// Booleans are returned as 4-byte ints. A getter called with nothing open, or with an index outside the
// frame, writes nothing and returns 0 (ids: -1).
#include "ARTTrackSMCPP.h"

#include <fcntl.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <unistd.h>

#define EXPORT extern "C"

static ARTTrackSMFrame* frame = 0;

ARTTrackSMFrame* shared_frame()
{
	return frame;
}

static int map_frame(int fd, int prot)
{
	struct stat st;
	if (fd < 0) return 0;
	void* p = MAP_FAILED;
	if (fstat(fd, &st) == 0 && st.st_size >= (off_t)sizeof(ARTTrackSMFrame))
		p = mmap(0, sizeof(ARTTrackSMFrame), prot, MAP_SHARED, fd, 0);
	close(fd);
	if (p == MAP_FAILED) return 0;
	frame = (ARTTrackSMFrame*)p;
	return 1;
}

EXPORT int stop_shared_memory()
{
	if (!frame) return 0;
	munmap(frame, sizeof(ARTTrackSMFrame));
	frame = 0;
	return 1;
}

EXPORT int create_shared_memory()
{
	stop_shared_memory();
	shm_unlink(ARTTRACKSM_NAME);
	int fd = shm_open(ARTTRACKSM_NAME, O_CREAT | O_EXCL | O_RDWR, 0666);
	if (fd >= 0 && ftruncate(fd, sizeof(ARTTrackSMFrame)) != 0) {
		close(fd);
		return 0;
	}
	if (!map_frame(fd, PROT_READ | PROT_WRITE)) return 0;
	memset(frame, 0, sizeof(ARTTrackSMFrame));
	frame->frame_id = -1;
	return 1;
}

// Opens the existing object; a second call maps it anew.
EXPORT int init_shared_memory()
{
	stop_shared_memory();
	return map_frame(shm_open(ARTTRACKSM_NAME, O_RDONLY, 0), PROT_READ);
}

static void copy(float* dst, const double* src, int n)
{
	for (int i = 0; i < n; i++) dst[i] = (float)src[i];
}

EXPORT int64_t get_frame_id()
{
	return frame ? frame->frame_id : -1;
}

EXPORT int get_frame_sec(double* sec)
{
	if (!frame) return 0;
	sec[0] = frame->sec;
	return 1;
}

/* markers */

static const ARTTrackSMMarker* marker(int k)
{
	return (frame && k >= 0 && k < frame->nmarker) ? &frame->marker[k] : 0;
}

EXPORT int get_nmarker()
{
	return frame ? frame->nmarker : 0;
}

EXPORT int get_marker_id(int k)
{
	return marker(k) ? marker(k)->id : -1;
}

EXPORT int get_marker_quality(int k, float* quality)
{
	if (!marker(k)) return 0;
	quality[0] = marker(k)->quality;
	return 1;
}

EXPORT int get_marker_loc(int k, float* pos)
{
	if (!marker(k)) return 0;
	copy(pos, marker(k)->loc, 3);
	return 1;
}

/* bodies */

static const ARTTrackSMBody* body(int k)
{
	return (frame && k >= 0 && k < frame->nbody) ? &frame->body[k] : 0;
}

EXPORT int get_nbody()
{
	return frame ? frame->nbody : 0;
}

EXPORT int get_body_id(int k)
{
	return body(k) ? body(k)->id : -1;
}

#define BODY_GETTER(NAME, FIELD, N) \
	EXPORT int get_body_##NAME(int k, float* out) \
	{ \
		if (!body(k)) return 0; \
		copy(out, body(k)->FIELD, N); \
		return 1; \
	}

BODY_GETTER(loc, loc, 3)
BODY_GETTER(ang, ang, 3)
BODY_GETTER(rot, rot, 9)

/* flysticks: 1 and 2 by number, or by index among those in the frame */

static const ARTTrackSMFlystick* flystick(int n)
{
	return (frame && frame->flystick[n - 1].in_frame) ? &frame->flystick[n - 1] : 0;
}

EXPORT int get_nflystick()
{
	return (flystick(1) ? 1 : 0) + (flystick(2) ? 1 : 0);
}

EXPORT int get_flystick_id(int k)
{
	for (int n = 1; n <= ARTTRACKSM_MAX_FLYSTICK; n++) {
		if (flystick(n) && k-- == 0) return flystick(n)->id;
	}
	return -1;
}

// Held now and held before as asked: pressed (1, 0), down (1, 1), released (0, 1).
static int input_state(int n, uint32_t input, int now, int before)
{
	const ARTTrackSMFlystick* f = flystick(n);
	return f && ((f->held & input) != 0) == now && ((f->held_before & input) != 0) == before;
}

#define INPUT(N, NAME, BIT) \
	EXPORT int is_flystick_##N##_##NAME##_pressed() { return input_state(N, BIT, 1, 0); } \
	EXPORT int is_flystick_##N##_##NAME##_down() { return input_state(N, BIT, 1, 1); } \
	EXPORT int is_flystick_##N##_##NAME##_released() { return input_state(N, BIT, 0, 1); }

#define FLYSTICK_GETTER(N, NAME, FIELD, COUNT) \
	EXPORT int get_flystick_##N##_##NAME(float* out) \
	{ \
		if (!flystick(N)) return 0; \
		copy(out, flystick(N)->FIELD, COUNT); \
		return 1; \
	}

#define FLYSTICK(N) \
	EXPORT int is_flystick_##N##_active() { return flystick(N) != 0; } \
	EXPORT int is_flystick_##N##_tracked() { return flystick(N) && flystick(N)->quality > 0; } \
	EXPORT int is_flystick_##N##_button_active() \
	{ \
		return flystick(N) && (flystick(N)->held | flystick(N)->held_before) != 0; \
	} \
	EXPORT int64_t get_flystick_##N##_btn_event() { return flystick(N) ? flystick(N)->held : 0; } \
	FLYSTICK_GETTER(N, pos, loc, 3) \
	FLYSTICK_GETTER(N, ang, ang, 3) \
	FLYSTICK_GETTER(N, rot, rot, 9) \
	INPUT(N, gachette, ART_GACHETTE) \
	INPUT(N, button_left, ART_BUTTON_LEFT) \
	INPUT(N, button_middle, ART_BUTTON_MIDDLE) \
	INPUT(N, button_right, ART_BUTTON_RIGHT) \
	INPUT(N, button_move_left, ART_BUTTON_MOVE_LEFT) \
	INPUT(N, button_move_right, ART_BUTTON_MOVE_RIGHT) \
	INPUT(N, button_move_up, ART_BUTTON_MOVE_UP) \
	INPUT(N, button_move_down, ART_BUTTON_MOVE_DOWN)

FLYSTICK(1)
FLYSTICK(2)

EXPORT int is_something_tracked()
{
	return get_nmarker() > 0 || get_nbody() > 0 || is_flystick_1_tracked() || is_flystick_2_tracked();
}

// For ARTLibSMClientCSHARP: marker_sec gets the first marker's x, y, z and the frame time, pos the first
// body's x, y, z and its three angles; a missing marker or body gives zeros.
EXPORT int gatherdata(double* marker_sec, double* pos)
{
	if (!frame || frame->frame_id == -1) return 0;
	for (int i = 0; i < 3; i++) {
		marker_sec[i] = marker(0) ? marker(0)->loc[i] : 0;
		pos[i] = body(0) ? body(0)->loc[i] : 0;
		pos[3 + i] = body(0) ? body(0)->ang[i] : 0;
	}
	marker_sec[3] = frame->sec;
	return 1;
}
