// Stand-in for the tracker device and the server that fills the shared memory: not the real tracker.
// art_tracker FRAMES_FILE [PERIOD_MS] creates the object through ARTTrackSMCPP's create_shared_memory, then
// writes the frames of FRAMES_FILE into it, one every PERIOD_MS (default 20), looping, until SIGINT or
// SIGTERM, which remove the object. Frames are numbered 1, 2, 3, ... and stamped with the seconds since start.
// FRAMES_FILE: one frame a block, blocks separated by a blank line, a line an item:
//   marker ID QUALITY X Y Z
//   body ID X Y Z A B C R0 ... R8
//   flystick 1|2 ID QUALITY X Y Z A B C R0 ... R8 [inputs held, by name]
// A flystick without a line in a frame is not in that frame.
#include "ARTTrackSMCPP.h"

#include <atomic>
#include <chrono>
#include <csignal>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <fstream>
#include <sstream>
#include <string>
#include <sys/mman.h>
#include <thread>
#include <vector>

static volatile std::sig_atomic_t stopped = 0;

static void on_signal(int)
{
	stopped = 1;
}

static const char* const input_names[] = {
	"gachette", "button_left", "button_middle", "button_right",
	"button_move_left", "button_move_right", "button_move_up", "button_move_down"
};

static bool read_values(std::istringstream& in, double* values, int n)
{
	for (int i = 0; i < n; i++) {
		if (!(in >> values[i])) return false;
	}
	return true;
}

static bool read_line(const std::string& line, ARTTrackSMFrame& f)
{
	std::istringstream in(line);
	std::string item, input;
	in >> item;
	if (item == "marker" && f.nmarker < ARTTRACKSM_MAX_MARKER) {
		ARTTrackSMMarker& m = f.marker[f.nmarker++];
		return (in >> m.id >> m.quality) && read_values(in, m.loc, 3);
	}
	if (item == "body" && f.nbody < ARTTRACKSM_MAX_BODY) {
		ARTTrackSMBody& b = f.body[f.nbody++];
		return (in >> b.id) && read_values(in, b.loc, 3) && read_values(in, b.ang, 3) && read_values(in, b.rot, 9);
	}
	int n = 0;
	if (item != "flystick" || !(in >> n) || n < 1 || n > ARTTRACKSM_MAX_FLYSTICK) return false;
	ARTTrackSMFlystick& s = f.flystick[n - 1];
	s.in_frame = 1;
	if (!((in >> s.id >> s.quality) && read_values(in, s.loc, 3) && read_values(in, s.ang, 3) && read_values(in, s.rot, 9)))
		return false;
	while (in >> input) {
		int bit = 0;
		while (bit < 8 && input != input_names[bit]) bit++;
		if (bit == 8) return false;
		s.held |= 1u << bit;
	}
	return true;
}

static bool read_frames(const char* path, std::vector<ARTTrackSMFrame>& frames)
{
	std::ifstream file(path);
	std::string line;
	bool in_block = false;
	for (int number = 1; std::getline(file, line); number++) {
		if (line.find_first_not_of(" \t\r") == std::string::npos) {
			in_block = false;
			continue;
		}
		if (!in_block) {
			frames.push_back(ARTTrackSMFrame());
			in_block = true;
		}
		if (!read_line(line, frames.back())) {
			fprintf(stderr, "art_tracker: %s:%d: bad line: %s\n", path, number, line.c_str());
			return false;
		}
	}
	if (frames.empty()) fprintf(stderr, "art_tracker: no frame in %s\n", path);
	return !frames.empty();
}

int main(int argc, char** argv)
{
	std::vector<ARTTrackSMFrame> frames;
	if (argc < 2) {
		fprintf(stderr, "usage: art_tracker FRAMES_FILE [PERIOD_MS]\n");
		return 2;
	}
	if (!read_frames(argv[1], frames)) return 2;
	int period_ms = argc > 2 ? atoi(argv[2]) : 20;
	std::signal(SIGINT, on_signal);
	std::signal(SIGTERM, on_signal);
	if (!create_shared_memory()) {
		perror("art_tracker: create_shared_memory");
		return 1;
	}
	ARTTrackSMFrame* shm = shared_frame();
	printf("art_tracker: %zu frame(s) from %s, one every %d ms\n", frames.size(), argv[1], period_ms);
	fflush(stdout);

	std::chrono::steady_clock::time_point start = std::chrono::steady_clock::now();
	uint32_t held_before[ARTTRACKSM_MAX_FLYSTICK] = { 0, 0 };
	for (int64_t id = 1; !stopped; id++) {
		ARTTrackSMFrame f = frames[(id - 1) % frames.size()];
		for (int k = 0; k < ARTTRACKSM_MAX_FLYSTICK; k++) {
			f.flystick[k].held_before = held_before[k];
			held_before[k] = f.flystick[k].in_frame ? f.flystick[k].held : 0;
		}
		f.sec = std::chrono::duration<double>(std::chrono::steady_clock::now() - start).count();
		// The id is written last, so a reader that sees it sees the whole frame.
		f.frame_id = shm->frame_id;
		memcpy(shm, &f, sizeof f);
		std::atomic_thread_fence(std::memory_order_release);
		shm->frame_id = id;
		std::this_thread::sleep_for(std::chrono::milliseconds(period_ms));
	}
	shm_unlink(ARTTRACKSM_NAME);
	return 0;
}
