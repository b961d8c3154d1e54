// Stand-in for the native udtex library that src/UDTWrapper binds: a small shim over Debian's UDT
// (libudt-dev). The client calls the functions it names; the game-server stand-in also listens and
// accepts through _Listen and _Accept. See README.md.
#include <udt/udt.h>
#include <netdb.h>
#include <arpa/inet.h>
#include <cstring>
#include <string>

namespace
{
    std::string lastError;

    struct Startup
    {
        Startup() { UDT::startup(); }
        ~Startup() { UDT::cleanup(); }
    } startup;

    int Fail(const char* what)
    {
        lastError = std::string(what) + ": " + UDT::getlasterror().getErrorMessage();
        return -1;
    }

    /// Fills addr with the first IPv4 address of host; false when it can't be resolved.
    bool Resolve(const char* host, int port, sockaddr_in& addr)
    {
        addrinfo hints{}, *found = nullptr;
        hints.ai_family = AF_INET;
        hints.ai_socktype = SOCK_DGRAM;
        if (getaddrinfo(host, nullptr, &hints, &found) != 0 || found == nullptr)
        {
            lastError = std::string("cannot resolve ") + host;
            return false;
        }
        addr = *reinterpret_cast<sockaddr_in*>(found->ai_addr);
        addr.sin_port = htons(port);
        freeaddrinfo(found);
        return true;
    }
}

extern "C"
{
    /// The socket lingers on close one second at most (libudt's default is 180): data already sent
    /// still reaches a live peer, and a dead peer no longer holds the caller. Set here, as setting it
    /// at close would wait on a thread blocked in recv; accepted sockets take it from the listener.
    int _CreateSocket()
    {
        UDTSOCKET handle = UDT::socket(AF_INET, SOCK_STREAM, 0);
        if (handle == UDT::INVALID_SOCK)
            return Fail("socket");
        linger shortLinger = {1, 1};
        return UDT::setsockopt(handle, 0, UDT_LINGER, &shortLinger, sizeof shortLinger) == UDT::ERROR ? Fail("linger") : handle;
    }

    int _CloseSocket(int handle)
    {
        return UDT::close(handle) == UDT::ERROR ? Fail("close") : 0;
    }

    int _Connect(int handle, const char* host, int port)
    {
        sockaddr_in addr;
        if (!Resolve(host, port, addr))
            return -1;
        return UDT::connect(handle, reinterpret_cast<sockaddr*>(&addr), sizeof addr) == UDT::ERROR ? Fail("connect") : 0;
    }

    const char* _GetLastErrorDescr()
    {
        return lastError.c_str();
    }

    /// Sends all len bytes of buf; returns len, or -1 on error.
    int _SendData(int handle, const char* buf, int len)
    {
        for (int sent = 0; sent < len;)
        {
            int n = UDT::send(handle, buf + sent, len - sent, 0);
            if (n == UDT::ERROR)
                return Fail("send");
            sent += n;
        }
        return len;
    }

    int _SendText(int handle, const char* text)
    {
        return _SendData(handle, text, static_cast<int>(std::strlen(text)));
    }

    /// Blocks until some bytes arrive; returns their count, or -1 when the connection is broken.
    int _RecvData(int handle, char* buf, int maxLen)
    {
        int n = UDT::recv(handle, buf, maxLen, 0);
        return n == UDT::ERROR ? Fail("recv") : n;
    }

    /// Opens a listening socket on host:port; returns its handle, or -1.
    int _Listen(const char* host, int port)
    {
        sockaddr_in addr;
        if (!Resolve(host, port, addr))
            return -1;
        int handle = _CreateSocket();
        if (handle < 0)
            return -1;
        if (UDT::bind(handle, reinterpret_cast<sockaddr*>(&addr), sizeof addr) == UDT::ERROR)
            return Fail("bind");
        return UDT::listen(handle, 16) == UDT::ERROR ? Fail("listen") : handle;
    }

    /// Waits for the next client on a listening handle; returns the client's handle, or -1.
    int _Accept(int handle)
    {
        sockaddr_in addr;
        int len = sizeof addr;
        UDTSOCKET client = UDT::accept(handle, reinterpret_cast<sockaddr*>(&addr), &len);
        return client == UDT::INVALID_SOCK ? Fail("accept") : client;
    }
}
